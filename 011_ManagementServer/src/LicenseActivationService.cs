using System;
using System.ServiceModel;
using ManagementServer.Client.Common;
using ManagementServer.ManagementService;

namespace ManagementServer
{
    /// <summary>
    /// Provides static methods for managing Management Server licensing.
    /// </summary>
    public class LicenseActivationService
    {
        /// <summary>
        /// Shared by both calls. GetLicenseAsync creates a default factory when this is unset, but
        /// ActivateLicenseAsync does not.
        /// </summary>
        public static IManagementServiceClientFactory ManagementServiceClientFactory { get; set; }

        /// <summary>
        /// Raised when GetLicenseAsync completes.
        /// </summary>
        public static event EventHandler<GetLicenseCompletedEventArgs> GetLicenseCompleted;

        /// <summary>
        /// Raised when ActivateLicenseAsync completes.
        /// </summary>
        public static event EventHandler<ActivateLicenseCompletedEventArgs> LicenseActivationCompleted;


        /// <summary>
        /// Gets or sets the ManagementServerLicenseActivation.
        /// </summary>
        /// <value>
        /// The license activation.
        /// </value>
        public static ManagementServerLicenseActivation LicenseActivation { get; set; }

        /// <summary>
        /// Gets the Management Server license.
        /// </summary>
        public static void GetLicenseAsync()
        {
            if (ManagementServiceClientFactory == null)
                ManagementServiceClientFactory = new ManagementServiceClientFactory();
            IManagementServiceClient client = ManagementServiceClientFactory.Create();

            // The handler detaches itself on completion, so repeated calls on the shared client do
            // not stack handlers.
            client.GetLicenseCompleted += OnGetLicenseCompleted;
            client.GetLicenseAsync();
        }

        /// <summary>
        /// Activates the specified ManagementServerLicenseActivation.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="companyName">Name of the company.</param>
        /// <param name="emailAddress">The email address.</param>
        /// <param name="licenseKey">The license key.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="isOfflineActivation">if set to <c>true</c> [is offline activation].</param>
        /// <param name="offlineActivationKey">The offline activation key.</param>
        public static void ActivateLicenseAsync(string name, string companyName, string emailAddress, string licenseKey, int? serialNumber, bool isOfflineActivation, string offlineActivationKey)
        {
            // Requires ManagementServiceClientFactory to be set already, e.g. by an earlier
            // GetLicenseAsync.
            IManagementServiceClient client = ManagementServiceClientFactory.Create();

            client.ActivateLicenseCompleted += new EventHandler<ActivateLicenseCompletedEventArgs>(OnActivateLicenseCompleted);

            // A missing serial number is sent as 0.
            client.ActivateLicenseAsync(name, companyName, emailAddress, licenseKey, serialNumber ?? 0, isOfflineActivation, offlineActivationKey);
        }

        /// <summary>
        /// Assign the License Activation Object.
        /// Log out a non-admin user if the license is deactivated.
        /// </summary>
        public static void UpdateLicense(ManagementServerLicenseActivation licenseActivation)
        {
            // Stored even when null. A null licence skips the logout check.
            LicenseActivation = licenseActivation;
            // Only a disabled licence logs anyone out, and never the user named "admin".
            if (LicenseActivation != null && !LicenseActivation.Enabled 
                && Client.Common.Helpers.AuthenticationService.User.IsAuthenticated
                && Client.Common.Helpers.AuthenticationService.User.Name != "admin")
            {
                // The license has been deactivated.  Log out any user except for admin
                if (Client.Common.Helpers.AuthenticationService.User.Name != "admin")
                {
                    Client.Common.Helpers.AuthenticationService.Logout();
                }
            }
        }

        #region Event implementations

        /// <summary>
        /// Unsubscribes first because the client is shared. The sender must be a concrete
        /// ManagementServiceClient for the cast.
        /// </summary>
        private static void OnActivateLicenseCompleted(object sender, ActivateLicenseCompletedEventArgs e)
        {
            ((ManagementServiceClient)sender).ActivateLicenseCompleted -= OnActivateLicenseCompleted;

            ManagementServerLicenseActivation licenseActivation = null;

            if (e.Error == null)
            {
                licenseActivation = e.Result;
            }
            else if (e.Error is FaultException<LicenseValidationFault>)
            {
                // It's possible an offline activation occurs even through a licensing exception happens. (e.g. - invalid license)
                licenseActivation = ((FaultException<LicenseValidationFault>)e.Error).Detail.License;
            }

            // Any other error leaves the stored licence as it was. The completed event is raised
            // either way, so listeners can read e.Error.
            if (licenseActivation != null)
            {
                // Registered
                UpdateLicense(licenseActivation);
            }

            // raise the completed event
            if (LicenseActivationCompleted != null)
                LicenseActivationCompleted(sender, e);
        }

        /// <summary>
        /// Called when GetLicenseAsync completes.
        /// </summary>
        private static void OnGetLicenseCompleted(object sender, GetLicenseCompletedEventArgs e)
        {
            ((ManagementServiceClient)sender).GetLicenseCompleted -= OnGetLicenseCompleted;

            // On error the stored licence is kept.
            if (e.Error == null)
            {
                UpdateLicense(e.Result);
            }

            // raise the completed event
            if (GetLicenseCompleted != null)
                GetLicenseCompleted(sender, e);
        }

        #endregion
    }
}
