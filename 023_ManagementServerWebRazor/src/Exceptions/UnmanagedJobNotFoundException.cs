/*
 * Builds a not-found message for an agent's job, found either by schedule id or by job name, and
 * both public constructors pass into one private constructor that appends the shared explanation.
 */
using ManagementServer.Web.Razor.Abstractions;
using System;

namespace ManagementServer.Web.Razor.Exceptions
{
    internal class UnmanagedJobNotFoundException : ApplicationException
    {
        public UnmanagedJobNotFoundException(long agentId, long scheduleId, IBaseAddressProvider baseAddressProvider) :
            this(string.Format(@"Scheduled job with Id ""{0}"" wasn't found.", scheduleId), agentId, baseAddressProvider) { }

        public UnmanagedJobNotFoundException(long agentId, string jobName, IBaseAddressProvider baseAddressProvider) :
            this(@"Job with name """ + jobName + @""" wasn't found.", agentId, baseAddressProvider) { }

        /// <summary>
        /// The message contains HTML line-break tags and an anchor that links to the jobs tab of
        /// the agent's details page, made absolute by baseAddressProvider, e.g.
        /// Agents/Details/7#JobsTab for agent 7.
        /// </summary>
        private UnmanagedJobNotFoundException(string message, long agentId, IBaseAddressProvider baseAddressProvider) :
            base(String.Format(@"{0}<br/>The job may be invalid, no longer scheduled, or the agent was disconnected.<br/>Verify the job exists in " +
            @"<a id=""AgentJobsLink"" href=""{1}"" target=""_top"">the agent's list of jobs</a>.", message, baseAddressProvider.ToAbsoluteUri($"Agents/Details/{agentId}#JobsTab"))) { }
    }
}
