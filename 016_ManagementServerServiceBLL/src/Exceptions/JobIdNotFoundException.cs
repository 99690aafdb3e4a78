/*
 * Raised when no job matches the given id; JobId keeps the id for callers.
 */
using System;

namespace ManagementServer.Service.BLL.Exceptions
{
    public class JobIdNotFoundException : Exception
    {
        public JobIdNotFoundException(long jobId)
            : base(string.Format("A job with id '{0}' could not be found.", jobId))
        {
            JobId = jobId;
        }

        public long JobId { get; private set; }
    }
}
