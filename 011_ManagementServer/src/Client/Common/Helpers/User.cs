using System.Collections.Generic;
using ManagementServer;

namespace ManagementServer.Client.Common.Helpers
{
    /// <summary>
    /// The signed-in user. The constructor sets empty permissions and default grid settings, so
    /// neither starts out null.
    /// </summary>
    public class User
    {
        public User()
        {
            this.Permissions = new List<string>();
            this.Settings = new UserSessionSettings();
        }

        public string FriendlyName { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Kept so the client factory can apply these credentials to each client it builds.
        /// </summary>
        public string Password { get; set; }
        public List<string> Permissions { get; set; }
        public UserSessionSettings Settings { get; set; }

        public string DisplayName
        {
            get
            {
                // FriendlyName is now being used only to display an AD friendly name.
                // If FriendlyName is not there we will fall back to Name, which is the
                // original user name. Either AD user name or a native user name
                if (!string.IsNullOrEmpty(FriendlyName))
                    return FriendlyName;
                else
                    return Name;
            }
        }

        // Indicates whether or not the user is authenticated with the ManagementServer
        public bool IsAuthenticated { get; set; }
    }
}
