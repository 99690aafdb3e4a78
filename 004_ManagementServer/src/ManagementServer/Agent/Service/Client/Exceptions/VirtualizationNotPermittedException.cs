/*
 * Exception for a refused virtualization operation, with no custom message or state.
 */
using System;

namespace ManagementServer.Agent.Service.Client.Exceptions
{
    public class VirtualizationNotPermittedException : Exception
    {
        public VirtualizationNotPermittedException()
        {
        }
    }
}
