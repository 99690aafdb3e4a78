/*
 * Binds a request to browse restore sources for an agent. The agent id comes from the "key" route
 * value. Media, device location, session name, path and secret key come from query parameters, and
 * the secret key is bound from the parameter named exactly "secretyKey".
 */
using Microsoft.AspNetCore.Mvc;

namespace ManagementServer.Web.Common.Models.Jobs
{
    public class RestoreSourceListRequest
    {
        [FromRoute(Name = "key")]
        public long AgentId { get; set; }

        [FromQuery(Name = "media")]
        public string Media { get; set; }

        [FromQuery(Name = "deviceLocation")]
        public string DeviceLocation { get; set; }

        [FromQuery(Name = "sessionName")]
        public string SessionName { get; set; }

        [FromQuery(Name = "path")]
        public string Path { get; set; }

        [FromQuery(Name = "secretyKey")]
        public string SecretKey { get; set; }
    }
}
