/*
 * Invoice id and timestamp, held in StorageServerGroup.Invoices.
 */
using System;

namespace ManagementServer.Service.BLL.Models
{
	public class Invoice
	{
		public long InvoiceId { get; set; }
		public DateTime DateTime { get; set; }
	}
}
