/*
 * A job's log: its key plus the sequence of entries, each a JobLogOutput with a type, text and
 * timestamp.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Jobs
{
    public class JobLog
	{
		[Key]
		public long JobLogId { get; set; }

		public IEnumerable<JobLogOutput> Messages { get; set; }
    }
}
