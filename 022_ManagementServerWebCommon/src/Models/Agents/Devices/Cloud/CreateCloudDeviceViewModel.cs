/*
 * Model for creating a cloud device whose server details are typed in. Every field is editable,
 * and its constructor seeds a default name, port 308 and limits. Validation comes from the
 * inherited base edit validator.
 */
#region Using Directives

using System.Diagnostics.CodeAnalysis;

#endregion

namespace ManagementServer.Web.Common.Models.Agents.Devices.Cloud {
    public class CreateCloudDeviceViewModel : EditCloudDeviceViewModel {
        #region Constructors

        /// <summary>
        /// Runs after the base constructors, so these values override any defaults set there. The
        /// AES 128 and temporary-folder defaults from the root class are not touched.
        /// </summary>
        public CreateCloudDeviceViewModel() {
            DeviceName = "Cloud Storage";
            ServerPort = 308;
            UseLogonPasswordAsEncryptionKey = true;
            MaximumCpuUtilizationInPercentage = 100;
            MaximumNetworkBandwidthInKilobytesPerSecond = 97;
        }
        #endregion

        public override bool IsEdit => true;
        public override bool IsNew => true;

        public override bool IsDeviceNameReadOnly => false;

        public override bool IsServerAddressReadOnly => false;
        public override bool IsServerPortReadOnly => false;

        public override bool IsUserNameReadOnly => false;

        #region Validator
        /// <summary>
        /// Instantiating it runs only the inherited validator constructor, so the rules in force
        /// are exactly those of the base edit validator for this type.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "Reviewed.")]
        public class CreateCloudDeviceViewModelValidator : BaseEditCloudDeviceViewModelValidator<CreateCloudDeviceViewModel> {
            // Nothing to validate.
        }
        #endregion
    }
}
