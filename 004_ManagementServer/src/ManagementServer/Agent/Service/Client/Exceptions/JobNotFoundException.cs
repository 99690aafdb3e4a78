/*
 * Exception for a job id that cannot be found; the id is kept as a property and put in the
 * message.
 */
using System;

namespace ManagementServer.Agent.Service.Client.Exceptions
{
    public class JobNotFoundException : Exception
    {
        public long JobId { get; set; }

        public JobNotFoundException(long jobId)
            : base(string.Format("The job id {0} is not found.", jobId))
        {
            JobId = jobId;
        }
    }
}
