using Newtonsoft.Json;

namespace ManagementServer.Web.Common.Models.Roles
{
    /// <summary>
    /// Role fields plus a page-only flag that is never serialized.
    /// </summary>
    public class BaseRoleViewModel : RoleBase
    {
        /// <summary>
        /// Notify user when the application has saved a role successfully.
        /// </summary>
        [JsonIgnore]
        public bool NotifyUpdatedSuccessfully { get; set; }
    }
}
