/*
 * Reports that an S3-compatible device id is missing for an agent, and the message gives the
 * device id before the agent id.
 */
using System;

namespace ManagementServer.Web.Razor.Exceptions
{
    internal class AmazonS3CompatibleDeviceNotFoundException : NotFoundException
    {
        public AmazonS3CompatibleDeviceNotFoundException(long agentId, long deviceId) 
            : base(String.Format("An Amazon S3 compatible device with id '{0}' could not be found for the agent with id '{1}'.", deviceId, agentId)) { }
    }
}
