/*
 * Role update payload that adds the role id and optional timestamps to the shared role fields; a
 * null timestamp is left out when serialized with Json.NET.
 */
using Newtonsoft.Json;
using System;

namespace ManagementServer.Web.Common.Models.Roles
{
    public class UpdateRoleRequest : RoleBase
    {
        public long RoleId { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? CreationDate { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? LastModified { get; set; }

    }
}
