/*
 * Job history row extended with a sort position, a status label and a total count.
 */
namespace ManagementServer.Web.Common.Models.Jobs
{
    public class JobStatusViewModel : JobHistory
    {
        public int SortOrder { get; set; }
        public string JobStatusText { get; set; }
        public long Total { get; set; }
    }
}
