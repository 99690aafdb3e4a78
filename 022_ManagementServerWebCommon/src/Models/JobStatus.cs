/*
 * Keyed lookup entry pairing a job status name with its integer value.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models
{
    public class JobStatus
    {
        [Key]
        public long JobStatusId { get; set; }

        public string Status { get; set; }
        public int Value { get; set; }
    }
}
