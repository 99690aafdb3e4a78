/*
 * Carries the job type as a single string for a new job.
 */
namespace ManagementServer.Web.Razor.Models
{
    public class NewJobModel
    {
        public string JobType { get; set; }
    }
}
