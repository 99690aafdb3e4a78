using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace ManagementServer.Web.Models.Jobs
{
    /// <summary>
    /// The target of a job.
    /// </summary>
    public class JobTarget
    {
        /// <summary>
        /// Gets or sets the name of the target data center.
        /// </summary>
        /// <value>The name of the data center.</value>
        [Display(Name = "Data Center")]
        public string DataCenter { get; set; }

        /// <summary>
        /// Gets or sets the name of the target data store.
        /// </summary>
        /// <value>The name of the data store.</value>
        [Display(Name = "Data Store")]
        public string DataStore { get; set; }

        /// <summary>
        /// Gets or sets the name of the target folder.
        /// </summary>
        /// <value>The name of the folder.</value>
        [Display(Name = "Folder")]
        public string Folder { get; set; }

        /// <summary>
        /// Gets or sets the name of the target server.
        /// </summary>
        /// <value>The name of the server.</value>
        [Display(Name = "Server")]
        public string ServerName { get; set; }

        /// <summary>
        /// The number of snapshots or versions to keep on the target.
        /// </summary>
        [Display(Name = "Snapshots / Versions Kept")]
        public int NumberOfSnapshotsKept { get; set; }

        /// <summary>
        /// Gets or sets the target type.
        /// </summary>
        /// <value>The type.</value>
        [Display(Name = "Type")]
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the name of the target virtual machine.
        /// </summary>
        /// <value>The name of the virtual machine.</value>
        [Display(Name = "Target Virtual Machine")]
        public string VirtualMachineName { get; set; }
    }
}
