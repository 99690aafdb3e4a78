/*
 * Input model for creating an invoice for one storage server group over a billing period, with
 * prices per gigabyte, per client OS and per server OS plus a monthly minimum. It has no
 * validation attributes; the Display names only supply the labels shown for the fields.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Billing
{
    public class CreateInvoiceViewModel
    {
        public long StorageServerGroupId { get; set; }

        [Display(Name = "Name")]
        public string Name { get; set; }

        public DateTime BillingPeriodStartDate { get; set; }

        public DateTime BillingPeriodEndDate { get; set; }

        [Display(Name = "Minimum price per month")]
        public decimal BillingPriceMinimumPerMonth { get; set; }

        [Display(Name = "Price per gigabyte of cloud storage")]
        public decimal BillingPricePerGigabyte { get; set; }

        [Display(Name = "Price per client operating system")]
        public decimal BillingPricePerClientOperatingSystem { get; set; }

        [Display(Name = "Price per server operating system")]
        public decimal BillingPricePerServerOperatingSystem { get; set; }
    }
}
