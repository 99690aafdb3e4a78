/*
 * View models for billing forms about a storage server group. CreateInvoiceViewModel holds a name,
 * a billing period and four decimal prices. StorageServerGroupBillingDetailsViewModel holds the
 * same four prices plus a billing day of the month, and its constructor fills the list of day
 * choices for that field.
 */
using FluentValidation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace ManagementServer.Web.Models.Billing
{
    public class CreateInvoiceViewModel : BaseViewModel
    {
        public long StorageServerGroupId { get; set; }

        [Display(Name = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// Start and end of the period as plain DateTime values; nothing here checks that the end
        /// falls after the start.
        /// </summary>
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

    public class StorageServerGroupBillingDetailsViewModel : BaseViewModel
    {
        public StorageServerGroupBillingDetailsViewModel()
        {
            // Days run from 1 to 28 only, since every month has at least 28 days. A final "Last"
            // entry is added after them.
            var daysOfMonth = new List<SelectListItem>();

            foreach (var day in Enumerable.Range(1, 28))
            {
                daysOfMonth.Add(new SelectListItem { Text = day.ToString(), Value = day.ToString() });
            }

            daysOfMonth.Add(new SelectListItem { Text = "Last", Value = "Report Warning" });

            // The "Value" and "Text" arguments tell SelectList which SelectListItem properties
            // give each option's value and label. The selected option's Value string is what
            // BillingDayOfMonth holds.
            BillingDaysOfMonth = new SelectList(daysOfMonth, "Value", "Text");
        }

        public long StorageServerGroupId { get; set; }

        [Display(Name = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// Kept as a string rather than an int, because it must also hold the value of the "Last"
        /// option.
        /// </summary>
        [Display(Name = "Billing day of the month")]
        public string BillingDayOfMonth { get; set; }

        public IEnumerable<SelectListItem> BillingDaysOfMonth { get; set; }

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
