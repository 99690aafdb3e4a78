using System.Security.Claims;

namespace ManagementServer.Web.Models
{
    /// <summary>
    /// Base of the MVC page view models: what a page shows besides its own data (the notices a
    /// redirect or query string asks for, the signed-in user, the address without a one-time
    /// query parameter).
    /// </summary>
    public class BaseViewModel
    {
        public bool NotifyDeviceCreatedSuccessfully { get; set; }

        public bool NotifyDeviceUpdatedSuccessfully { get; set; }

        public bool NotifyDeviceDeletedSuccessfully { get; set; }

        public bool NotifyDeviceIsPendingDeletion { get; set; }

        /// <summary>
        /// Set on device pages: a device some job writes to cannot be deleted.
        /// </summary>
        public bool IsDeviceInUse { get; set; }

        /// <summary>
        /// The page's address with a consumed notice parameter removed, for the page to put in the
        /// browser's address bar; null when nothing was removed.
        /// </summary>
        public string NewUrl { get; set; }

        /// <summary>
        /// The signed-in user, for pages that show actions by permission.
        /// </summary>
        public ClaimsPrincipal User { get; set; }
    }
}
