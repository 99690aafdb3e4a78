/*
 * Abstract base that adds a stored id, status and timestamps for cloud device view and edit
 * models, with Display labels.
 */
namespace ManagementServer.Web.Common.Models.Agents.Devices.Cloud
{
    using System;
    using System.ComponentModel.DataAnnotations;

    public abstract class ViewOrEditCloudDeviceViewModel : CloudDeviceViewModel
    {
        public long AgentCloudDeviceId { get; set; }

        [Display(Name = "Status Type")]
        public string StatusType { get; set; }

        public string Status { get; set; }

        /// <summary>
        /// Nullable, unlike LastUpdated and Created, so a status without an update time can be
        /// held.
        /// </summary>
        [Display(Name = "Status Updated")]
        public DateTime? StatusUpdated { get; set; }

        [Display(Name = "Last Updated")]
        public DateTime LastUpdated { get; set; }

        public DateTime Created { get; set; }
    }
}
