/*
 * A stored role: extends RoleBase with an id and creation and modification times, and
 * ExtensionData collects JSON properties that no member matches and writes them back on
 * serialization.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ManagementServer.Web.Common.Models.Roles
{
    public class Role : RoleBase
    {
        public long RoleId { get; set; }
        public DateTime CreationDate { get; set; }
        public DateTime LastModified { get; set; }

        #region Parent Version

        [JsonExtensionData]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, object> ExtensionData { get; set; }

        #endregion
    }
}
