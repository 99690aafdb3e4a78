using System.Security.Claims;

namespace ManagementServer.Web.Common.Models.Agents.Devices.Cloud
{
    /// <summary>
    /// The cloud device details page: the device as shown to the signed-in user.
    /// </summary>
    public class CloudDeviceDetailsViewModel : ViewOrEditCloudDeviceViewModel
    {
        public override bool IsEdit => false;

        public override bool IsNew => false;

        public override bool IsDeviceNameReadOnly => true;

        public override bool IsServerAddressReadOnly => true;

        public override bool IsServerPortReadOnly => true;

        public override bool IsUserNameReadOnly => true;

        public ClaimsPrincipal User { get; set; }

        public bool NotifyDeviceUpdatedSuccessfully { get; set; }

        public bool NotifyDeviceIsPendingDeletion { get; set; }

        /// <summary>
        /// A device some job writes to cannot be deleted.
        /// </summary>
        public bool IsDeviceInUse { get; set; }
    }
}
