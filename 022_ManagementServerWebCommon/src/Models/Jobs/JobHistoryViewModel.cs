/*
 * Read-only display projection of a job run. Every field is marked non-editable, most carry a
 * short column label, and the owning agent is nested as a JobAgentViewModel. Ended, Size, Files
 * and Duration are nullable, so a row can show a run that lacks those values.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Jobs
{
    public class JobHistoryViewModel
    {
        [Editable(false)]
        public long JobId { get; set; }
        [Display(Name = "Name")]
        [Editable(false)]
        public string JobName { get; set; }
        [Display(Name = "Type")]
        [Editable(false)]
        public int JobType { get; set; }
        [Editable(false)]
        public int Status { get; set; }
        [Display(Name = "Started")]
        [Editable(false)]
        public DateTime StartDateTime { get; set; }
        [Display(Name = "Ended")]
        [Editable(false)]
        public DateTime? EndDateTime { get; set; }
        [Display(Name = "Size")]
        [Editable(false)]
        public long? SizeInBytes { get; set; }
        [Display(Name = "Files")]
        [Editable(false)]
        public long? NumberOfFiles { get; set; }
        [Display(Name = "Duration")]
        [Editable(false)]
        public long? DurationInSeconds { get; set; }
        public JobAgentViewModel Agent { get; set; }
    }
}
