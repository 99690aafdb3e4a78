/*
 * Extends RestoreJob with the restore medium, a session name, restore settings and a list of
 * policy selections.
 */
using System.Collections.Generic;
using ManagementServer.Service.BLL.Jobs.Virtualization;

namespace ManagementServer.Service.BLL
{
    public class RestorePolicy : ManagementServer.Service.BLL.Jobs.RestoreJob
    {
        public RestoreMedia Media { get; set; }
        public string SessionName { get; set; }
        public RestorePolicySettings Settings { get; set; }
        public List<BasePolicySelection> Selections { get; set; }
    }
}
