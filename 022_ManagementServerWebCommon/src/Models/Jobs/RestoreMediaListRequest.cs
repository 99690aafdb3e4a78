/*
 * Binds a restore-media listing request: the agent id comes from the "key" route value, and the
 * media name and media type from query parameters.
 */
using Microsoft.AspNetCore.Mvc;
using System;

namespace ManagementServer.Web.Common.Models.Jobs
{
    public class RestoreMediaListRequest
    {
        [FromRoute(Name = "key")]
        public long AgentId { get; set; }

        [FromQuery(Name = "media")]
        public string Media { get; set; }

        [FromQuery(Name = "type")]
        public RestoreMediaType Type { get; set; }
    }
}
