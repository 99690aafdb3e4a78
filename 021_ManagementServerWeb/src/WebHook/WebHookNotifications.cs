using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ManagementServer.Web.WebHook
{
    /// <summary>
    /// The body a web hook sender posts (the ASP.NET WebHooks "custom" format the licence server
    /// sends): an id, the delivery attempt, free properties and the notifications, each naming its
    /// action. Example: {"Id":"1","Attempt":1,"Notifications":[{"Action":"LicenseUpdated","Licenses":[...]}]}.
    /// </summary>
    public class WebHookNotifications
    {
        public string Id { get; set; }

        public int Attempt { get; set; }

        public IDictionary<string, object> Properties { get; set; } = new Dictionary<string, object>();

        public IList<NotificationModel> Notifications { get; set; } = new List<NotificationModel>();

        /// <summary>
        /// The distinct actions the notifications name.
        /// </summary>
        [JsonIgnore]
        public ISet<string> Actions => new HashSet<string>((Notifications ?? new List<NotificationModel>()).Where(x => x?.Action != null).Select(x => x.Action));
    }
}
