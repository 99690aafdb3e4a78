/*
 * Holds the form state for a cloud storage device and the FluentValidation rules for it.
 * Subclasses fix the mode through the abstract IsEdit, IsNew and read-only flags. The computed
 * Can, Display and IsReadOnly properties combine those flags with the current field values, such
 * as whether the key fields are null or the temporary folder still holds the sentinel. The nested
 * generic validator lets each subclass reuse these rules and add its own rules in its own
 * constructor.
 */
#region Using Directives

using FluentValidation;
using ManagementServer.Web.Common.Models.Attributes;
using ManagementServer.Web.Common.Validation;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel.DataAnnotations;
using ManagementServer.Common.Validation;

#endregion

namespace ManagementServer.Web.Common.Models.Agents.Devices.Cloud {
    public abstract class CloudDeviceViewModel {
        public abstract bool IsEdit { get; }
        public abstract bool IsNew { get; }

        public abstract bool IsDeviceNameReadOnly { get; }

        public abstract bool IsServerAddressReadOnly { get; }
        public abstract bool IsServerPortReadOnly { get; }

        public abstract bool IsUserNameReadOnly { get; }

        /// <summary>
        /// Sentinel meaning "use the default temporary folder". It is matched by exact string
        /// equality in the read-only and move checks and in the validator, so any other text counts
        /// as a custom path.
        /// </summary>
        public const string DefaultTemporaryFilesFolder = "[DefaultTemporaryDirectory]";

        #region Constructors

        /// <summary>
        /// Base defaults. Subclass constructors run after this one and may set further fields, but
        /// they keep these two values unless they overwrite them.
        /// </summary>
        public CloudDeviceViewModel() {
            EncryptionType = "AES 128";
            TemporaryFilesFolder = DefaultTemporaryFilesFolder;
        }
        #endregion

        #region Properties

        public long AgentId { get; set; }
        public bool IsAgentConnected { get; set; }

        [Display(Name = "Device name")]
        public string DeviceName { get; set; }

        #region Server

        [Display(Name = "Server address")]
        public string ServerAddress { get; set; }

        [ValidationStep(2)]
        [Display(Name = "Server port")]
        public long ServerPort { get; set; }

        [Display(Name = "Use Windows login credentials")]
        public bool UseWindowsCredentials { get; set; }

        [Display(Name = "User name")]
        public string UserName { get; set; }

        [UIHint("Password")]
        [ValidationStep(2)]
        public string Password { get; set; }
        #endregion

        public bool CanTestConnection => IsAgentConnected;

        #region Encryption

        [Display(Name = "Encryption")]
        public string EncryptionType { get; set; }

        [Display(Name = "Use logon password as encryption key")]
        public bool UseLogonPasswordAsEncryptionKey { get; set; }

        /// <summary>
        /// Keeping an empty posted key as "" rather than null matters because the Display
        /// properties treat any non-null key as "a key is being entered".
        /// </summary>
        [Display(Name = "Encryption key")]
        [UIHint("Password")]
        [DisplayFormat(ConvertEmptyStringToNull = false)]
        public string EncryptionKey { get; set; }

        [Display(Name = "Confirm encryption key")]
        [UIHint("Password")]
        [DisplayFormat(ConvertEmptyStringToNull = false)]
        public string ConfirmEncryptionKey { get; set; }

        [Display(Name = "Encryption key hint")]
        public string EncryptionKeyHint { get; set; }
        #endregion

        [Display(Name = "Send deleted file lists to the Backup Server")]
        public bool SendDeletedFiles { get; set; }

        #region Network and CPU

        [Display(Name = "Limit network bandwidth")]
        public bool LimitNetworkBandwidth { get; set; }

        [Display(Name = "Maximum network bandwidth (kilobytes per second)")]
        public long MaximumNetworkBandwidthInKilobytesPerSecond { get; set; }

        [Display(Name = "Maximum CPU utilization (percentage)")]
        public long MaximumCpuUtilizationInPercentage { get; set; }
        #endregion

        [Display(Name = "Block backups if the administrator can recover data", Description = "The backup storage server administrator may have the option set to recover files in an emergency even though a secret key is specified.<br />Enabling this option prevents the backup storage server administrator from being able to recover the data.")]
        public bool BlockBackupsIfAdministratorCanRecoverData { get; set; }

        [Display(Name = "Temporary files folder")]
        public string TemporaryFilesFolder { get; set; }
        /// <summary>
        /// Read-only in every non-edit mode and whenever the sentinel is set. For example, IsEdit
        /// true with "[DefaultTemporaryDirectory]" gives read-only, while IsEdit true with
        /// "D:\Temp" gives editable.
        /// </summary>
        public bool IsTemporaryFilesFolderReadOnly => !IsEdit || TemporaryFilesFolder == DefaultTemporaryFilesFolder;

        /// <summary>
        /// All three conditions are required: edit mode, a custom folder, and a connected agent to
        /// act on it.
        /// </summary>
        public bool CanMoveAndEmptyTemporaryFilesFolder => IsEdit && TemporaryFilesFolder != DefaultTemporaryFilesFolder && IsAgentConnected;

        /// <summary>
        /// True only for an existing device in edit mode with both key fields null. Once either key
        /// holds a value, even "", the button is hidden and DisplayEncryptionKey becomes true
        /// instead.
        /// </summary>
        public bool DisplayChangeEncryptionKeyButton => (IsEdit && !IsNew) && EncryptionKey == null && ConfirmEncryptionKey == null;
        public bool DisplayEncryptionKey => IsEdit && (EncryptionKey != null || ConfirmEncryptionKey != null);

        /// <summary>
        /// Like DisplayEncryptionKey, but also hidden when the logon password is used as the key.
        /// </summary>
        public bool DisplayConfirmEncryptionKeyFormGroup => IsEdit && !UseLogonPasswordAsEncryptionKey && (EncryptionKey != null || ConfirmEncryptionKey != null);

        public bool NotifyConnectionEstablishedSuccessfully { get; set; }
        public bool NotifyConnectionNotEstablished { get; set; }

        #endregion

        #region Validator
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Reviewed.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "Reviewed.")]
        public class CloudDeviceViewModelValidator<T> : AbstractValidator<T> where T : CloudDeviceViewModel {
            public CloudDeviceViewModelValidator() {
                RuleFor(x => x.DeviceName).NotEmpty().MaximumLength(99);

                RuleFor(x => x.ServerAddress).MaximumLength(64);
                RuleFor(x => x.ServerPort).InclusiveBetween(1, 65535);
                
                RuleFor(x => x.UserName).MaximumLength(64);
                // The When condition applies only to NotEmpty, which precedes it.
                // MaximumLength(64) follows it, so it is checked regardless of
                // UseWindowsCredentials.
                RuleFor(x => x.Password).NotEmpty().When(x => !x.UseWindowsCredentials).MaximumLength(64);

                // Same layout as the password rule: the key is required unless the logon password
                // serves as the key, and the 64 cap always holds.
                RuleFor(x => x.EncryptionKey).NotEmpty().When(x => !x.UseLogonPasswordAsEncryptionKey).MaximumLength(64);

                // This check is unconditional. Both keys null passes, but null against "" fails,
                // because they are compared as values.
                RuleFor(x => x.ConfirmEncryptionKey).Equal(x => x.EncryptionKey).WithMessage("The encryption key and confirmation encryption key do not match.");

                RuleFor(x => x.EncryptionKeyHint).MaximumLength(64);

                // Here When follows the range, so the range is skipped entirely while limiting is
                // off. A value of 0 passes then but fails once LimitNetworkBandwidth is true.
                RuleFor(x => x.MaximumNetworkBandwidthInKilobytesPerSecond).InclusiveBetween(1, 2097151).When(x => x.LimitNetworkBandwidth);

                RuleFor(x => x.MaximumCpuUtilizationInPercentage).InclusiveBetween(1, 100);

                // The trailing When guards the whole chain, so the sentinel is never length- or
                // path-checked.
                RuleFor(x => x.TemporaryFilesFolder).NotEmpty().MaximumLengthWithAppendedDirectory(256, "Backup").IsValidWindowsOrNetworkPath().When(x => x.TemporaryFilesFolder != DefaultTemporaryFilesFolder);
            }
        }
        #endregion
    }
}
