/*
 * Model for creating a cloud device tied to an already stored cloud storage account. It fixes the
 * mode to new and editable, with the device name editable but the server address, port and user
 * name read-only. It adds a required account id on top of the inherited rules.
 */
#region Using Directives

using FluentValidation;
using ManagementServer.Web.Common.Models.Attributes;
using ManagementServer.Web.Common.Resources;
using System.Diagnostics.CodeAnalysis;

#endregion

namespace ManagementServer.Web.Common.Models.Agents.Devices.Cloud {
    public class CreateCloudDeviceFromExistingCloudStorageAccountViewModel : CloudDeviceViewModel {
        #region Constructors

        /// <summary>
        /// Runs after the base constructor, so the AES 128 and temporary-folder defaults stay and
        /// these values are added.
        /// </summary>
        public CreateCloudDeviceFromExistingCloudStorageAccountViewModel() {
            DeviceName = "Cloud Storage";
            UseLogonPasswordAsEncryptionKey = true;
            MaximumCpuUtilizationInPercentage = 100;
            MaximumNetworkBandwidthInKilobytesPerSecond = 97;
        }
        #endregion

        public override bool IsEdit => true;
        public override bool IsNew => true;

        public override bool IsDeviceNameReadOnly => false;

        public override bool IsServerAddressReadOnly => true;
        public override bool IsServerPortReadOnly => true;

        public override bool IsUserNameReadOnly => true;

        #region Properties

        public int CurrentStepIndex { get; set; }

        [ValidationStep(1)]
        public long? CloudStorageAccountId { get; set; }
        #endregion

        #region Validator
        [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "Reviewed.")]
        public class CreateCloudDeviceFromExistingCloudStorageAccountViewModelValidator : CloudDeviceViewModelValidator<CreateCloudDeviceFromExistingCloudStorageAccountViewModel> {
            /// <summary>
            /// The base validator constructor runs first, so every shared rule applies and this
            /// rule is added after them.
            /// </summary>
            public CreateCloudDeviceFromExistingCloudStorageAccountViewModelValidator() {
                RuleFor(x => x.CloudStorageAccountId).NotEmpty().WithMessage(SharedResources.ACloudStorageAccountMustBeSelected);
            }
        }
        #endregion
    }
}
