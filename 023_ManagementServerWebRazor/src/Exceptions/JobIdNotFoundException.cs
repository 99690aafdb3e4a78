/*
 * Reports a missing job id, deriving from ApplicationException rather than NotFoundException.
 */
using System;

namespace ManagementServer.Web.Razor.Exceptions
{
    internal class JobIdNotFoundException : ApplicationException
    {
        public JobIdNotFoundException(long jobId)
            : base(String.Format("Job with id \"{0}\" wasn't found.", jobId)) { }
    }
}
