/*
 * Job record extended with a sort order, a job type label and a long total.
 */
using ManagementServer.Web.Common.Models;

namespace ManagementServer.Web.Models.Jobs
{
    public class JobTypesViewModel : Job
    {
        public int SortOrder { get; set; }

        public string JobTypeText { get; set; }

        public long Total { get; set; }
    }
}
