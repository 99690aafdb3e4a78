using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace ManagementServer.Web.Common.Models.ViewStates
{
    /// <summary>
    /// A page component's layout the user saved (e.g. the grid's page size).
    /// </summary>
    public class ViewState : IViewState
    {
        [Key]
        public long ViewStateId { get; set; }

        public string Page { get; set; }

        public string Component { get; set; }

        public int? PageSize { get; set; }

        [JsonExtensionData]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, object> ExtensionData { get; set; }
    }
}
