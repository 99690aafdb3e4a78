/*
 * Job record extended with a sort order, a status label and a long total count.
 */
using ManagementServer.Web.Common.Models;

namespace ManagementServer.Web.Models.Jobs
{
    public class JobStatusViewModel : Job
    {
        public int SortOrder { get; set; }

        public string JobStatusText { get; set; }

        public long Total { get; set; }
    }
}
