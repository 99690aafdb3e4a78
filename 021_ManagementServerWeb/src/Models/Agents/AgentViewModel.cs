/*
 * Carries one agent's details for the agent pages: an editable friendly name and group choice,
 * plus read-only machine, backup client, license and last-backup facts. Data annotations supply
 * the display labels and the required and length rules checked when a form is bound, and mark with
 * Editable(false) the fields that describe the machine rather than user input. Groups feeds the
 * group drop-down, whose chosen value posts back into GroupId, while Group holds the agent's group
 * as a separate model.
 */
using System;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.ComponentModel.DataAnnotations;
using ManagementServer.Web.Models;
using ManagementServer.Web.Common.Models.Groups;
using FluentValidation;

namespace ManagementServer.Web.Models.Agents
{
    public class AgentViewModel : BaseViewModel
    {
        [Editable(false)]
        public long AgentId { get; set; }

        /// <summary>
        /// The 50-character cap applies only to the friendly name, and the label shown for it is
        /// "Name".
        /// </summary>
        [Required]
        [MaxLength(50)]
        [Display(Name="Name")]
        public string FriendlyName { get; set; }

        [Required]
        [Display(Name = "Group")]
        public long GroupId { get; set; }

        /// <summary>
        /// Has no validation attributes, so a post that omits the list still validates; the
        /// selected group arrives through GroupId.
        /// </summary>
        public SelectList Groups { get; set; }

        public ParentGroupViewModel Group { get; set; }

        [Editable(false)]
        [Display(Name = "Machine Name")]
        public string MachineName { get; set; }

        [Editable(false)]
        [Display(Name="IP Address")]
        public string IPAddress { get; set; }

        [Editable(false)]
        [Display(Name="Operating System Version")]
        public string OSVersion { get; set; }

        [Editable(false)]
        [Display(Name = "Backup Client Type")]
        public string BackupClientType { get; set; }

        [Editable(false)]
        [Display(Name = "Backup Client Version")]
        public string BackupClientVersionNumber { get; set; }

        [Editable(false)]
        [Display(Name = "Backup Client License Type")]
        public string BackupClientLicenseType { get; set; }

        [Editable(false)]
        [Display(Name = "Backup Client License")]
        public string BackupClientLicense { get; set; }

        [Editable(false)]
        [Display(Name = "Last Backup Date")]
        public DateTime LastBackupDate { get; set; }

        [Editable(false)]
        [Display(Name = "Last Backup Status")]
        public int LastBackupStatus { get; set; }

        [Editable(false)]
        [Display(Name="Last Backup Size")]
        public long LastBackupSizeInBytes { get; set; }

        [Editable(false)]
        [Display(Name = "Last Backup Duration")]
        public long LastBackupDurationInSeconds { get; set; }

        [Editable(false)]
        [Display(Name = "Connected")]
        public bool Connected { get; set; }

        /// <summary>
        /// These two flags carry no annotations, so they get no label and no validation.
        /// </summary>
        public bool HasCloudDevice { get; set; }

        public bool StorageServerExists { get; set; }
    }
}
