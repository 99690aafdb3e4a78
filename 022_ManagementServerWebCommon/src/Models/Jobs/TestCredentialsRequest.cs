/*
 * Request to test a user name and password for an agent. The agent id comes from the "key" route,
 * and both credentials are marked as body values, each capped at 256 characters.
 */
using Microsoft.AspNetCore.Mvc;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Jobs
{
    public class TestCredentialsRequest
    {
        [FromRoute(Name = "key")]
        public long AgentId { get; set; }

        [FromBody]
        [StringLength(256)]
        public string UserName { get; set; }

        [FromBody]
        [StringLength(256)]
        public string Password { get; set; }
    }
}
