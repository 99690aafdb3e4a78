/*
 * Job history row extended with a sort position, a job-type label and a total count.
 */
namespace ManagementServer.Web.Common.Models.Jobs
{
    public class JobTypesViewModel : JobHistory
    {
        public int SortOrder { get; set; }
        public string JobTypeText { get; set; }
        public long Total { get; set; }
    }
}
