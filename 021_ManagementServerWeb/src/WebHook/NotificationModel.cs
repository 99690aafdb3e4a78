/*
 * Typed shape of one webhook notification: its action name and the licenses it carries.
 */
using System.Collections.Generic;
using ManagementServer.LicenseServerClient.LicenseServer.Web.Models;

namespace ManagementServer.Web.WebHook
{
    public class NotificationModel
    {
        public string Action { get; set; }
        public IEnumerable<License> Licenses { get; set; }
    }
}
