/*
 * Edit-mode cloud device view model with its FluentValidation validators. Its flags lock the
 * device name unless the status is AddDevicePending, and lock the user name when Windows
 * credentials are used. The validators require a server address and port, and a user name only
 * when Windows credentials are off.
 */
namespace ManagementServer.Web.Common.Models.Agents.Devices.Cloud
{
    using FluentValidation;

    public class EditCloudDeviceViewModel : ViewOrEditCloudDeviceViewModel
    {
        public override bool IsEdit => true;

        public override bool IsNew => false;

        /// <summary>
        /// Any status other than AddDevicePending, including null, makes the name read-only.
        /// </summary>
        public override bool IsDeviceNameReadOnly => StatusType != ManagementServer.Common.DeviceStatusType.AddDevicePending;

        public override bool IsServerAddressReadOnly => false;

        public override bool IsServerPortReadOnly => false;

        public override bool IsUserNameReadOnly => UseWindowsCredentials;

        public string EmptyTemporaryFilesFolderResult { get; set; }

        public EditCloudDeviceViewModel()
        {
        }

        public class EditCloudDeviceViewModelValidator : BaseEditCloudDeviceViewModelValidator<EditCloudDeviceViewModel>
        {
            public EditCloudDeviceViewModelValidator()
            {
            }
        }

        /// <summary>
        /// The generic parameter lets derived edit view models reuse these rules.
        /// </summary>
        public class BaseEditCloudDeviceViewModelValidator<T> : CloudDeviceViewModelValidator<T> where T : EditCloudDeviceViewModel
        {
            public BaseEditCloudDeviceViewModelValidator()
            {
                RuleFor(x => x.ServerAddress).NotEmpty();
                RuleFor(x => x.ServerPort).NotEmpty();
                // The rule is skipped with Windows credentials, matching IsUserNameReadOnly.
                RuleFor(x => x.UserName).NotEmpty().When(x => x.UseWindowsCredentials == false);
            }
        }
    }
}
