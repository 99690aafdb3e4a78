/*
 * A storage server group with its quota rules, member users, invoices and usage totals. Five
 * properties carry CsvColumn indexes 0 to 4, ordering the CSV columns as Name, Description,
 * NumberOfUsers, NumberOfComputers and UsedGigabytes.
 */
using ManagementServer.Common;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using Key = System.ComponentModel.DataAnnotations.KeyAttribute;
using CsvColumn = CsvHelper.CsvColumnAttribute;

namespace ManagementServer.Service.BLL.Models
{
	public class StorageServerGroup
	{
		[KeyAttribute]
		public long GroupId { get; set; }

		[CsvColumn(0, Name = nameof(Name))]
		public string Name { get; set; }

		[CsvColumn(1, Name = nameof(Description))]
		public string Description { get; set; }
		/// <summary>
		/// Quota size and percentages are nullable, but the three actions are non-nullable
		/// QuotaAction values, unlike the nullable ones on CloudStorageAccount.
		/// </summary>
		public GroupStatus Status { get; set; }
		public GroupQuotaSetting QuotaSetting { get; set; }
		public long? QuotaInMegabytes { get; set; }
		public short? NearQuotaPercent { get; set; }
		public QuotaAction NearQuotaAction { get; set; }
		public QuotaAction AtQuotaAction { get; set; }
		public short? OverQuotaPercent { get; set; }
		public QuotaAction OverQuotaAction { get; set; }

		[CsvColumn(2, Name = nameof(NumberOfUsers))]
		public int NumberOfUsers { get; set; }

		[CsvColumn(3, Name = nameof(NumberOfComputers))]
		public long NumberOfComputers { get; set; }
		/// <summary>
		/// UsedBytes and UsedGigabytes are separate properties; setting one does not update the
		/// other.
		/// </summary>
		public long UsedBytes { get; set; }

		[CsvColumn(4, Name = nameof(UsedGigabytes))]
		public double UsedGigabytes { get; set; }
		public virtual ICollection<StorageServerUser> Users { get; set; }
		public virtual ICollection<Invoice> Invoices { get; set; }
	}
}
