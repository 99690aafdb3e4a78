/*
 * Display details of a job's target, each with a user-facing label. They cover location fields
 * (data center, data store, folder and server), the target virtual machine name, a type string,
 * and how many snapshots or versions are kept.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Jobs
{
    public class JobTarget
    {
        [Display(Name = "Data Center")]
        public string DataCenter { get; set; }
        [Display(Name = "Data Store")]
        public string DataStore { get; set; }
        [Display(Name = "Folder")]
        public string Folder { get; set; }
        [Display(Name = "Server")]
        public string ServerName { get; set; }
        [Display(Name = "Snapshots / Versions Kept")]
        public int NumberOfSnapshotsKept { get; set; }
        [Display(Name = "Type")]
        public string Type { get; set; }
        [Display(Name = "Target Virtual Machine")]
        public string VirtualMachineName { get; set; }
    }
}
