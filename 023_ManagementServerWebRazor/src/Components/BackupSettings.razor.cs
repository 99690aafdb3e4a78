/*
 * Edits a backup job's settings object (Context) in a window that can be cancelled, and keeps it
 * consistent with the chosen destination device type. When the device type or Context changes,
 * OnDestinationDeviceTypeChanged forces the values that cloud, S3 and S3-compatible destinations
 * require and saves the earlier ones in the previous* fields. It writes those saved values back
 * when an ordinary device type is chosen. The UI-side state (selected attribute ids, notification
 * choice, run-as choice, retention toggle) is copied out of Context at initialisation and rebuilt
 * from Context or from its snapshots on cancel. The remaining handlers swap whole sub-objects of
 * Context (email, server, run-as, retention) as the user changes a choice.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ManagementServer.Common;
using ManagementServer.Web.ApiClient;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using ManagementServer.Web.Common.Models.Agents.Devices.Cloud;
using ManagementServer.Web.Common.Models.Agents.Devices.Network;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Common.Models.Jobs.Settings;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.DesignPatterns;
using ManagementServer.Web.Razor.Helpers;
using ManagementServer.Web.Razor.Properties;
using Microsoft.AspNetCore.Components;

namespace ManagementServer.Web.Razor.Components
{
    public partial class BackupSettings : EditableContextWindow<ManagementServer.Web.Common.Models.Jobs.Settings.BackupSettings>
    {
        /// <summary>
        /// These texts are the run-as options; SelectedRunAsType and OnRunAsChanged compare against
        /// them, so only the exact SpecificUser text maps to a RunAsUser.
        /// </summary>
        private const string LoggedInUser = "Logged in user";
        private const string SpecificUser = "Specific user";

        /// <summary>
        /// OnEmailServerTypeChangedAsync checks only for CustomEmailServerType; any other value,
        /// including this one, produces an ObnoLorEmailServer.
        /// </summary>
        private const string ObnoLorEmailServerType = "ObnoLor Email Server";
        private const string CustomEmailServerType = "Custom Email Server";

        /// <summary>
        /// Backing field for DestinationDeviceType; OnDestinationDeviceTypeChanged writes it
        /// directly so the property setter does not run the switch logic a second time.
        /// </summary>
        private Type destinationDeviceType;
        /// <summary>
        /// A null previous* value means nothing has been captured yet. Once set, a switch to an
        /// ordinary device type writes it back into Context. It stays set after that, so each later
        /// ordinary switch writes the same value again.
        /// </summary>
        private bool? previousBackupAccessControlList;
        private bool? previousCompression;
        private bool? previousAutomaticallyEjectMedia;
        private bool? previousBackupOpenFilesUsingVolumeShadowCopyService;
        private bool? previousEnableDriveLetterManagement;
        private bool? previousBackupEmptyFolders;
        private BackupWriteMode? previousWriteMode;
        private BackupVerifyMode? previousVerification;
        private EncryptionType? previousEncryption;
        /// <summary>
        /// Holds the email toggle as it was at initialisation or when a cloud device was chosen;
        /// CancelAndHideAsync puts sendEmailNotifications back to it.
        /// </summary>
        private bool previousSendEmailNotification;
        /// <summary>
        /// Tracks whether Context.Email is a SendEmailNotifications; it feeds
        /// SendNotificationEnabled together with Context.PrintLog.
        /// </summary>
        private bool sendEmailNotifications;
        private string previousSendNotificationType;
        private bool? previousPrintLog;

        /// <summary>
        /// previousEnableRetention is the toggle state that cancel returns to; it is taken at
        /// initialisation and refreshed after each OnUpdate.
        /// </summary>
        private bool enableRetention;
        private bool previousEnableRetention;
        /// <summary>
        /// Captures the filters and their state before S3-compatible devices replace them with
        /// NoFilters, so that they can be put back later.
        /// </summary>
        private Memento<BaseFilters> previousFilters;

        /// <summary>
        /// Each flag turns off an option for the device types whose value
        /// OnDestinationDeviceTypeChanged forces. For example, with a CloudDevice,
        /// CompressionEnabled is false while Compression is held at true.
        /// </summary>
        public bool FilterTabDisabled => IsAmazonS3CompatibleDevice;
        public bool DetectChangedDriveLetterEnabled => Editable && !IsCloudStorageDevice && !IsAmazonS3Device && !IsNetworkDevice && !IsAmazonS3CompatibleDevice;
        public bool AutomaticallyEjectMediaEnabled => Editable && !IsCloudStorageDevice && !IsAmazonS3Device && !IsNetworkDevice && !IsAmazonS3CompatibleDevice;
        public bool CompressionEnabled => Editable && !IsCloudStorageDevice && !IsAmazonS3CompatibleDevice;
        public bool VerificationEnabled => Editable && !IsCloudStorageDevice && !IsAmazonS3CompatibleDevice;
        public bool WriteModeEnabled => Editable && !IsCloudStorageDevice && !IsAmazonS3Device && !IsAmazonS3CompatibleDevice;
        public bool IncludeAccessControlListsEnabled => Editable && !IsAmazonS3CompatibleDevice;
        public bool BackupEmptyFoldersEnabled => Editable && !IsCloudStorageDevice && !IsAmazonS3CompatibleDevice;
        public bool EncryptionTypeEnabled => Editable && !IsCloudStorageDevice && !IsAmazonS3CompatibleDevice;
        /// <summary>
        /// Notification options stay editable when either email sending or log printing is on.
        /// </summary>
        public bool SendNotificationEnabled => Editable && (sendEmailNotifications || Context.PrintLog);

        public List<string> EmailServerTypes => new List<string> { ObnoLorEmailServerType, CustomEmailServerType };
        public string SeparateMultipleEmailAddressesWithASemicolon => StringResources.SeparateMultipleEmailAddressesWithASemicolon;

        /// <summary>
        /// The switch logic runs only when the type actually changes. Assigning the same type again
        /// does nothing, so the values captured earlier are not replaced by the values just forced.
        /// </summary>
        [Parameter]
        public Type DestinationDeviceType
        {
            get => destinationDeviceType;
            set
            {
                if (destinationDeviceType != value)
                {
                    destinationDeviceType = value;
                    OnDestinationDeviceTypeChanged(destinationDeviceType);
                }
            }
        }

        /// <summary>
        /// A new settings object gets the current device type's rules applied to it straight away:
        /// forced values for special devices, or restore/capture for ordinary ones.
        /// </summary>
        [Parameter]
        public override ManagementServer.Web.Common.Models.Jobs.Settings.BackupSettings Context
        {
            get => base.Context;
            set
            {
                if (base.Context != value)
                {
                    base.Context = value;
                    OnDestinationDeviceTypeChanged(DestinationDeviceType);
                }
            }
        }

        [CascadingParameter]
        private TimeZoneInfo UserTimeZoneInfo { get; set; }

        [CascadingParameter]
        private CultureInfo UserCultureInfo { get; set; }

        [Inject]
        private IApiClientFactory ApiClientFactory { get; set; }

        [Parameter]
        public DestinationDevice DestinationDevice { get; set; }

        [CascadingParameter]
        private Agent Agent { get; set; }

        [CascadingParameter]
        private IBaseAddressProvider BaseAddressProvider { get; set; }

        [CascadingParameter]
        private ICookieProvider CookieProvider { get; set; }

        /// <summary>
        /// Null when Context.Filters is not a Filters instance, for example after an S3-compatible
        /// device has set NoFilters.
        /// </summary>
        public Filters Filters => Context.Filters as Filters;

        public List<string> RunAsTypes => new List<string> { LoggedInUser, SpecificUser };
        public string SelectedRunAsType { get; set; }
        public RunAsUser RunAsUser { get; set; }
        public bool RunAsUserEnabled => Editable && SelectedRunAsType == SpecificUser;

        /// <summary>
        /// The value uses decimal division, so 1536 bytes shows as 1.5 KB; a null byte count stays
        /// null.
        /// </summary>
        private decimal? IncludeFilesMinimumSizeInKiloBytes
        {
            get
            {
                const int KilobyteValue = 1024;

                return Filters.IncludeFilesMinimumSizeInBytes == null
                    ? (decimal?)null
                    : Filters.IncludeFilesMinimumSizeInBytes / KilobyteValue;
            }
        }

        private decimal? IncludeFilesMaximumSizeInKiloBytes
        {
            get
            {
                const int KilobyteValue = 1024;

                return Filters.IncludeFilesMaximumSizeInBytes == null
                    ? (decimal?)null
                    : Filters.IncludeFilesMaximumSizeInBytes / KilobyteValue;
            }
        }

        /// <summary>
        /// These use == on Type, so each check matches only that exact class and not a subclass of
        /// it.
        /// </summary>
        private bool IsCloudStorageDevice => DestinationDeviceType == typeof(CloudDevice);
        private bool IsAmazonS3Device => DestinationDeviceType == typeof(AmazonS3Device);
        private bool IsAmazonS3CompatibleDevice => DestinationDeviceType == typeof(AmazonS3CompatibleDevice);
        private bool IsNetworkDevice => DestinationDeviceType == typeof(NetworkDevice);
        /// <summary>
        /// Null when Email is not a SendEmailNotifications, such as when notifications are turned
        /// off.
        /// </summary>
        private SendEmailNotifications EmailNotification => Context.Email as SendEmailNotifications;
        private CustomEmailServer CustomEmailServer => (Context.Email as SendEmailNotifications).EmailServer as CustomEmailServer;

        /// <summary>
        /// Reports the built-in server type whenever no custom server is set, including when email
        /// notifications are off.
        /// </summary>
        private string EmailServerType => (Context.Email as SendEmailNotifications)?.EmailServer is CustomEmailServer
            ? CustomEmailServerType
            : ObnoLorEmailServerType;

        private Authentication Authentication => (((Context.Email as SendEmailNotifications).EmailServer as CustomEmailServer).Authentication as Authentication);
        private bool EmailAuthentication => ((Context.Email as SendEmailNotifications)?.EmailServer as CustomEmailServer).Authentication is Authentication;

        private bool ShowPopup { get; set; }
        private string PopupTitle { get; set; }
        private string PopupMessage { get; set; }

        /// <summary>
        /// A single space is returned for an unset size, giving the title a non-empty value.
        /// </summary>
        private string IncludeFilesMinimumSizeInKiloBytesTitle => IncludeFilesMinimumSizeInKiloBytes == null
                ? " " : $"{IncludeFilesMinimumSizeInKiloBytes}";

        private string IncludeFilesMaximumSizeInKiloBytesTitle => IncludeFilesMaximumSizeInKiloBytes == null
            ? " " : $"{IncludeFilesMaximumSizeInKiloBytes}";

        /// <summary>
        /// Retention can be edited only for S3-compatible destinations, and only while the window
        /// is editable.
        /// </summary>
        private bool IsRetentionEditable => Editable && IsAmazonS3CompatibleDevice;

        private bool IsRetentionWithPeriod => Context.Retention is RetentionWithPeriod;

        private RetentionWithPeriod RetentionWithPeriod => Context.Retention as RetentionWithPeriod;

        /// <summary>
        /// Three device types force fixed values after saving the current ones; any other type
        /// restores what was saved. For example, with Compression false, switching to CloudDevice
        /// saves false and sets true, and switching then to NetworkDevice sets it back to false.
        /// </summary>
        public void OnDestinationDeviceTypeChanged(Type destinationDeviceType)
        {
            // The field is set, not the property, whose setter would run this method once more
            // for a new type and so save the values just forced as the ones to put back.
            this.destinationDeviceType = destinationDeviceType;

            // When no Context is present yet, only the type is stored. The Context setter calls
            // this method again when a Context arrives, so the rules are applied then.
            if (Context == null)
            {
                return;
            }
            
            // The cloud branch also records the notification toggle and type, but it does not
            // change them here.
            if (destinationDeviceType == typeof(CloudDevice))
            {
                previousCompression = Context.Compression;
                Context.Compression = true;
                previousAutomaticallyEjectMedia = Context.AutomaticallyEjectMedia;
                Context.AutomaticallyEjectMedia = false;
                previousEnableDriveLetterManagement = Context.EnableDriveLetterManagement;
                Context.EnableDriveLetterManagement = false;
                previousBackupEmptyFolders = Context.BackupEmptyFolders;
                Context.BackupEmptyFolders = false;
                previousWriteMode = Context.WriteMode;
                Context.WriteMode = BackupWriteMode.Automatic;
                previousVerification = Context.Verification;
                Context.Verification = BackupVerifyMode.None;
                previousEncryption = Context.Encryption;
                Context.Encryption = EncryptionType.AES256;
                previousPrintLog = Context.PrintLog;
                Context.PrintLog = false;
                previousSendEmailNotification = sendEmailNotifications;
                previousSendNotificationType = SelectedSendNotificationsType;
                return;
            }

            // For S3 devices only the write mode is forced; the other settings and their captures
            // are left as they are.
            if (destinationDeviceType == typeof(AmazonS3Device))
            {
                previousWriteMode = Context.WriteMode;
                Context.WriteMode = BackupWriteMode.Synthetic;
                return;
            }

            // The filters are captured before NoFilters replaces them, so restoring them later
            // brings back both the object and its state. While NoFilters is in place, the Filters
            // property is null.
            if (destinationDeviceType == typeof(AmazonS3CompatibleDevice))
            {
                previousBackupAccessControlList = Context.BackupAccessControlList;
                Context.BackupAccessControlList = false;
                previousCompression = Context.Compression;
                Context.Compression = false;
                previousAutomaticallyEjectMedia = Context.AutomaticallyEjectMedia;
                Context.AutomaticallyEjectMedia = false;
                previousBackupOpenFilesUsingVolumeShadowCopyService = Context.BackupOpenFilesUsingVolumeShadowCopyService;
                Context.BackupOpenFilesUsingVolumeShadowCopyService = true;
                previousEnableDriveLetterManagement = Context.EnableDriveLetterManagement;
                Context.EnableDriveLetterManagement = false;
                previousBackupEmptyFolders = Context.BackupEmptyFolders;
                Context.BackupEmptyFolders = true;
                previousVerification = Context.Verification;
                Context.Verification = BackupVerifyMode.Quick;
                previousWriteMode = Context.WriteMode;
                Context.WriteMode = BackupWriteMode.Automatic;
                previousFilters = new Memento<BaseFilters>(Context.Filters);
                Context.Filters = new NoFilters();
                return;
            }

            // For every other device type, each setting either gets its captured value back or,
            // when none exists yet, is captured now. As a result, the first ordinary call just
            // records the current settings.
            if (previousBackupAccessControlList != null)
            {
                Context.BackupAccessControlList = previousBackupAccessControlList.Value;
            }
            else
            {
                previousBackupAccessControlList = Context.BackupAccessControlList;
            }

            if (previousCompression != null)
            {
                Context.Compression = previousCompression.Value;
            }
            else
            {
                previousCompression = Context.Compression;
            }

            if (previousAutomaticallyEjectMedia != null)
            {
                Context.AutomaticallyEjectMedia = previousAutomaticallyEjectMedia.Value;
            }
            else
            {
                previousAutomaticallyEjectMedia = Context.AutomaticallyEjectMedia;
            }

            if (previousBackupOpenFilesUsingVolumeShadowCopyService != null)
            {
                Context.BackupOpenFilesUsingVolumeShadowCopyService = previousBackupOpenFilesUsingVolumeShadowCopyService.Value;
            }
            else
            {
                previousBackupOpenFilesUsingVolumeShadowCopyService = Context.BackupOpenFilesUsingVolumeShadowCopyService;
            }

            if (previousEnableDriveLetterManagement != null)
            {
                Context.EnableDriveLetterManagement = previousEnableDriveLetterManagement.Value;
            }
            else
            {
                previousEnableDriveLetterManagement = Context.EnableDriveLetterManagement;
            }

            if (previousBackupEmptyFolders != null)
            {
                Context.BackupEmptyFolders = previousBackupEmptyFolders.Value;
            }
            else
            {
                previousBackupEmptyFolders = Context.BackupEmptyFolders;
            }

            if (previousWriteMode != null)
            {
                Context.WriteMode = previousWriteMode.Value;
            }
            else
            {
                previousWriteMode = Context.WriteMode;
            }

            if (previousVerification != null)
            {
                Context.Verification = previousVerification.Value;
            }
            else
            {
                previousVerification = Context.Verification;
            }

            if (previousEncryption != null)
            {
                Context.Encryption = previousEncryption.Value;
            }
            else
            {
                previousEncryption = Context.Encryption;
            }

            if (previousPrintLog != null)
            {
                Context.PrintLog = previousPrintLog.Value;
            }
            else
            {
                previousPrintLog = Context.PrintLog;
            }
            
            // The captured filters are put back and their captured state written into them; when
            // nothing was captured, the current filters become the memento.
            if (previousFilters != null)
            {
                Context.Filters = previousFilters.Originator;
                previousFilters.Restore(Context.Filters);
            }
            else
            {
                previousFilters = new Memento<BaseFilters>(Context.Filters);
            }
        }

        /// <summary>
        /// Splits the excluded-attribute flags into a list of ids, one for each enum member whose
        /// bits are set. For example, a value holding flags 2 and 4 (6) gives [2, 4]. It then takes
        /// the snapshots that cancel relies on.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            if (Filters != null)
            {
                if (Filters.ExcludeFileAttributes != null)
                {
                    SelectedAttributeIds = ((FileAttributes[])Enum.GetValues(typeof(FileAttributes)))
                        .Where(x => Filters.ExcludeFileAttributes.Value.HasFlag(x))
                        .Select(x => (int)x)
                        .ToList();
                }
            }

            // The notification condition is kept as its enum name, which OnConditionChanged parses
            // back.
            SelectedSendNotificationsType = Context.NotificationCondition.ToString();
            previousSendNotificationType = SelectedSendNotificationsType;

            sendEmailNotifications = Context.Email is SendEmailNotifications;
            previousSendEmailNotification = sendEmailNotifications;

            // A blank RunAsUser is always available, so the specific-user fields have an object to
            // bind to even when Context runs as the logged-in user.
            RunAsUser = Context.RunAs as RunAsUser ?? new RunAsUser();
            SelectedRunAsType = Context.RunAs is RunAsUser ? SpecificUser : LoggedInUser;

            // The retention toggle starts on only for a retention with a period; SetRetentionType
            // then loads its unit and period.
            enableRetention = IsRetentionWithPeriod;
            previousEnableRetention = enableRetention;
            SetRetentionType();

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// After an update, the saved retention state becomes the one a later cancel returns to.
        /// </summary>
        protected override async Task OnUpdate()
        {
            previousEnableRetention = IsRetentionWithPeriod;
            await base.OnUpdate();
        }

        /// <summary>
        /// This runs after the base cancel, so the attribute ids and run-as state are rebuilt from
        /// whatever Context holds at that point. The notification and retention toggles come back
        /// from their snapshots.
        /// </summary>
        protected override async Task CancelAndHideAsync()
        {
            await base.CancelAndHideAsync();
            var selected = Filters == null || Filters.ExcludeFileAttributes == null ? new List<int>() :
                ((FileAttributes[])Enum.GetValues(typeof(FileAttributes)))
                .Where(x => Filters.ExcludeFileAttributes.Value.HasFlag(x))
                .Select(x => (int)x)
                .ToList();
            SelectedAttributeIds = selected;

            SelectedSendNotificationsType = previousSendNotificationType;
            sendEmailNotifications = previousSendEmailNotification;
            RunAsUser = Context.RunAs as RunAsUser ?? new RunAsUser();
            SelectedRunAsType = Context.RunAs is RunAsUser ? SpecificUser : LoggedInUser;

            enableRetention = previousEnableRetention;
            SetRetentionType();
        }

        /// <summary>
        /// The same RunAsUser instance is reused, so a user name and password entered earlier come
        /// back when Specific user is chosen again.
        /// </summary>
        protected void OnRunAsChanged(object newValue)
        {
            if (newValue.ToString() == SpecificUser)
            {
                Context.RunAs = RunAsUser;
            }
            else
            {
                Context.RunAs = new RunAsLoggedInUser();
            }
        }

        /// <summary>
        /// Adds up the selected ids into one flags value. For example, [2, 4] gives 6, and an empty
        /// list gives 0, which clears the filter to null.
        /// </summary>
        private void BindSelectedAttributes()
        {
            int sum = SelectedAttributeIds.Sum(x => x);

            Filters.ExcludeFileAttributes = sum == 0 ? null : (FileAttributes?)sum;
        }

        /// <summary>
        /// Each toggle creates a fresh object, so any recipients or server already entered are
        /// dropped when notifications are switched off and on again.
        /// </summary>
        private async Task OnSendEmailNotificationsChangedAsync(object newValue)
        {
            if ((bool)newValue)
            {
                Context.Email = new SendEmailNotifications();
            }
            else
            {
                Context.Email = new NoEmailNotifications();
            }

            await RefreshNotificationForm();
        }

        /// <summary>
        /// A custom server starts with a 5-second timeout, 1 retry and port 25; switching server
        /// type discards the previous server's fields.
        /// </summary>
        private async Task OnEmailServerTypeChangedAsync(object newValue)
        {
            if (newValue.ToString() == CustomEmailServerType)
            {
                (Context.Email as SendEmailNotifications).EmailServer = new CustomEmailServer
                {
                    TimeoutInSeconds = 5,
                    MaximumNumberOfRetries = 1,
                    Port = 25
                };
            }
            else
            {
                (Context.Email as SendEmailNotifications).EmailServer = new ObnoLorEmailServer();
            }

            await RefreshNotificationForm();
        }

        /// <summary>
        /// Takes the unit and the remembered period from a retention with a period. Leaves both
        /// unchanged for infinite retention, so re-enabling retention reuses the last ones chosen.
        /// </summary>
        private void SetRetentionType()
        {
            if (!IsRetentionWithPeriod)
            {
                return;
            }

            previousRetentionPeriod = RetentionWithPeriod.Period;

            if (Context.Retention is RetentionWithDays)
            {
                retentionType = RetentionTypes.RetentionWithDays.ToString();
            }
            else if (Context.Retention is RetentionWithMonths)
            {
                retentionType = RetentionTypes.RetentionWithMonths.ToString();
            }
            else if (Context.Retention is RetentionWithYears)
            {
                retentionType = RetentionTypes.RetentionWithYears.ToString();
            }
            else
            {
                // Any retention subclass other than days, months or years is rejected.
                throw new NotSupportedException(Context.Retention.GetType().ToString());
            }
        }

        /// <summary>
        /// Turning retention on rebuilds it from the last unit and period; turning it off stores
        /// InfiniteRetention but keeps retentionType and previousRetentionPeriod for the next time
        /// it is turned on.
        /// </summary>
        private async Task OnEnableRetentionChangedAsync(object newValue)
        {
            if ((bool)newValue)
            {
                OnRetentionTypeChanged(retentionType);
            }
            else
            {
                Context.Retention = new InfiniteRetention();
            }

            await RefreshRetentionForm();
        }

        /// <summary>
        /// This only records the period for use when the unit changes or retention is turned on
        /// again. newValue must be a boxed byte, or the cast throws.
        /// </summary>
        private void OnRetentionPeriodChanged(object newValue)
        {
            previousRetentionPeriod = (byte)newValue;
        }

        /// <summary>
        /// Builds a new retention object of the chosen unit, carrying over the remembered period.
        /// For example, 30 days switched to months gives a monthly retention with Period 30.
        /// </summary>
        private void OnRetentionTypeChanged(object newValue)
        {
            if ((string)newValue == RetentionTypes.RetentionWithDays.ToString())
            {
                Context.Retention = new RetentionWithDays() { Period = previousRetentionPeriod };

            }
            else if ((string)newValue == RetentionTypes.RetentionWithMonths.ToString())
            {
                Context.Retention = new RetentionWithMonths() { Period = previousRetentionPeriod };
            }
            else if ((string)newValue == RetentionTypes.RetentionWithYears.ToString())
            {
                Context.Retention = new RetentionWithYears() { Period = previousRetentionPeriod };
            }
            else
            {
                throw new NotSupportedException((string)newValue);
            }
        }

        /// <summary>
        /// Hides the form, lets it render, waits 1 ms so that render can happen, then shows the
        /// form again. This makes the notification form be built anew against the replaced Email
        /// object.
        /// </summary>
        private async Task RefreshNotificationForm()
        {
            displayNotificationForm = false;
            StateHasChanged();
            await Task.Delay(1);
            displayNotificationForm = true;
            StateHasChanged();
        }

        /// <summary>
        /// Uses the same hide, wait and show sequence so the retention form binds to the newly
        /// created Retention object.
        /// </summary>
        private async Task RefreshRetentionForm()
        {
            displayRetentionForm = false;
            StateHasChanged();
            await Task.Delay(1);
            displayRetentionForm = true;
            StateHasChanged();
        }

        /// <summary>
        /// Sends the entered run-as credentials to the API for the current agent, using a client
        /// that is created and disposed for this call. Every outcome, including any exception, ends
        /// in the popup and none is rethrown.
        /// </summary>
        private async Task TestCredentialsClickedAsync()
        {
            try
            {
                using (IApiClient apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                    var request = new TestCredentialsRequest
                    {
                        AgentId = Agent.AgentId,
                        UserName = RunAsUser.UserName,
                        Password = RunAsUser.Password
                    };

                    await apiClient.TestCredentialsAsync(request, Agent.AgentId.ToString());
                }

                PopupTitle = "Success";
                PopupMessage = "Credentials tested successfully.";
                ShowPopup = true;
            }
            catch (ApiException<ValidationProblemDetails> ex)
            {
                PopupTitle = ex.Result.Title;
                PopupMessage = ex.Result.Detail;
                ShowPopup = true;
            }
            catch (ApiException<ProblemDetails> ex)
            {
                PopupTitle = ex.Result.Title;
                PopupMessage = ex.Result.Detail;
                ShowPopup = true;
            }
            catch (Exception ex)
            {
                PopupTitle = "Error";
                PopupMessage = ex.Message;
                ShowPopup = true;
            }
        }

        /// <summary>
        /// Converts kilobytes from the input to bytes; for example, 1.5 becomes 1536. newValue must
        /// be a boxed decimal.
        /// </summary>
        private void MinimumSizeChanged(object newValue)
        {
            const int KilobyteValue = 1024;
            Filters.IncludeFilesMinimumSizeInBytes = (decimal)newValue * KilobyteValue;
            StateHasChanged();
        }

        /// <summary>
        /// Uses the same kilobyte-to-byte conversion as the minimum size, so both limits are stored
        /// in bytes.
        /// </summary>
        private void MaximumSizeChanged(object newValue)
        {
            const int KilobyteValue = 1024;
            Filters.IncludeFilesMaximumSizeInBytes = (decimal)newValue * KilobyteValue;
            StateHasChanged();
        }

        /// <summary>
        /// Enum.Parse matches the option's text against the SendNotification member names and
        /// throws when no member matches.
        /// </summary>
        private async Task OnConditionChanged(object newValue)
        {
            Context.NotificationCondition = (SendNotification)Enum.Parse(typeof(SendNotification), newValue.ToString());
            await Task.Delay(1);
        }
    }
}
