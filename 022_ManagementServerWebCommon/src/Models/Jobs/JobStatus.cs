/*
 * Lookup entry pairing a status name with its integer value, keyed by JobStatusId.
 */
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography.X509Certificates;

namespace ManagementServer.Web.Common.Models.Jobs
{
    public class JobStatus
    {
        [Key]
        public long JobStatusId { get; set; }

        public string Status { get; set; }

        public int Value { get; set; }
    }
}
