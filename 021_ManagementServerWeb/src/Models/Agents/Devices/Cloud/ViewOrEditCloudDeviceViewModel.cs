/*
 * Abstract base for cloud device pages that show or edit an existing device, adding the stored id,
 * status details and timestamps to CloudDeviceViewModel. StatusUpdated is nullable, so it can hold
 * no time, while LastUpdated and Created always hold a value.
 */
using System;
using System.ComponentModel.DataAnnotations;
using ManagementServer.Configuration;
using ManagementServer.Web.Models.Legacy.Devices;
using ManagementServer.Web.ViewModels.Repository;
using ManagementServer.Common;

namespace ManagementServer.Web.Models.Agents.Devices.Cloud
{
    public abstract class ViewOrEditCloudDeviceViewModel : CloudDeviceViewModel
    {
        public long AgentCloudDeviceId { get; set; }

        [Display(Name = "Status Type")]
        public string StatusType { get; set; }
          
        public string Status { get; set; }
        
        [Display(Name = "Status Updated")]
        public DateTime? StatusUpdated { get; set; }

        [Display(Name = "Last Updated")]
        public DateTime LastUpdated { get; set; }

        public DateTime Created { get; set; }
    }
}
