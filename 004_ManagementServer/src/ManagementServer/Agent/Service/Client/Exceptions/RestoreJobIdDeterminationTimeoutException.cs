/*
 * Exception with a fixed message for a timeout while the id of a restore job is being determined.
 */
using System;

namespace ManagementServer.Agent.Service.Client.Exceptions
{
    public class RestoreJobIdDeterminationTimeoutException : Exception
    {
        public RestoreJobIdDeterminationTimeoutException()
            : base(string.Format("Timeout while determining restore job's id."))
        {
        }
    }
}
