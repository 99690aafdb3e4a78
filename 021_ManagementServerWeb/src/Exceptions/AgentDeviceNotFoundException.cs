/*
 * Not-found errors for agent devices, answering 404 with a message naming the device type and id.
 */
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.Exceptions
{
    /// <summary>
    /// The agent has no device of the given type and id (404).
    /// </summary>
    public class AgentDeviceNotFoundException : StatusCodeException
    {
        /// <summary>
        /// Used when only the device is known; the other overload also names the agent.
        /// </summary>
        public AgentDeviceNotFoundException(string deviceType, long deviceId)
            : base(StatusCodes.Status404NotFound, $"The device '{deviceType}' with id '{deviceId}' was not found.")
        {
        }

        public AgentDeviceNotFoundException(long agentId, string deviceType, long deviceId)
            : base(StatusCodes.Status404NotFound, $"The agent with id '{agentId}' has no device '{deviceType}' with id '{deviceId}'.")
        {
        }
    }
}
