/*
 * Declares string constants, grouped in the nested ApplicationStrings class, and nameof makes each
 * value the same as its identifier. Every member is a compile-time const, so code that reads one
 * gets the literal text built in when it is compiled, not looked up at run time. The constants
 * carry only key text, never display text. A change to any value takes effect in other assemblies
 * only after they are recompiled.
 */
using System.Windows;

namespace ManagementServer.Client.Common
{
    /// <summary>
    /// A static class that cannot be instantiated. It holds no state or methods, only the nested
    /// key class.
    /// </summary>
    public static class ResourceKeys
    {
        /// <summary>
        /// Being nested, references read as ResourceKeys.ApplicationStrings.X. This keeps them
        /// apart from the ApplicationStrings type that ResourceWrapper imports from the
        /// Assets.Resources namespace.
        /// </summary>
        public static class ApplicationStrings
        {
            /// <summary>
            /// Each value equals its identifier: AboutPageTitle holds the text "AboutPageTitle".
            /// Renaming a member with a refactoring tool therefore changes the string as well. Any
            /// entry keyed by the old text would have to be renamed with it.
            /// </summary>
            public const string AboutPageTitle = nameof(AboutPageTitle);
            public const string AlreadyRegisteredLabel = nameof(AlreadyRegisteredLabel);
            public const string ApplicationName = nameof(ApplicationName);
            public const string BackToLoginButton = nameof(BackToLoginButton);
            /// <summary>
            /// The BusyIndicator prefix is part of both the identifier and the value. Shortening
            /// the identifier would also change the key text.
            /// </summary>
            public const string BusyIndicatorLoadingUser = nameof(BusyIndicatorLoadingUser);
            public const string BusyIndicatorLoggingIn = nameof(BusyIndicatorLoggingIn);
            public const string BusyIndicatorRegisteringUser = nameof(BusyIndicatorRegisteringUser);
            public const string HomePageTitle = nameof(HomePageTitle);
            public const string LoginButton = nameof(LoginButton);
            public const string LoginWindowTitle = nameof(LoginWindowTitle);
            public const string LogOffButton = nameof(LogOffButton);
            public const string NotRegisteredYetLabel = nameof(NotRegisteredYetLabel);
            /// <summary>
            /// The casing of the identifier is kept as written. The value is "OKButton", and any
            /// lookup by this key must use that exact casing.
            /// </summary>
            public const string OKButton = nameof(OKButton);
            public const string RegisterNowButton = nameof(RegisterNowButton);
            public const string RegistrationFormHeader = nameof(RegistrationFormHeader);
            public const string RegistrationWindowTitle = nameof(RegistrationWindowTitle);
            public const string RememberMeLabel = nameof(RememberMeLabel);
            public const string WelcomeMessage = nameof(WelcomeMessage);
            public const string ForgotPasswordButton = nameof(ForgotPasswordButton);

            /// <summary>
            /// Keys for the agents-and-groups and dashboard screens and their tabs begin here.
            /// Their values follow the same identifier-equals-text rule.
            /// </summary>
            public const string AgentsAndGroupsTitle = nameof(AgentsAndGroupsTitle);
            public const string BusyIndicatorLoadingAgentsAndGroups = nameof(BusyIndicatorLoadingAgentsAndGroups);
            public const string DashboardTitle = nameof(DashboardTitle);
            public const string BusyIndicatorPopulatingAgentsAndGroups = nameof(BusyIndicatorPopulatingAgentsAndGroups);
            public const string BackupTab = nameof(BackupTab);
            public const string GeneralTab = nameof(GeneralTab);
            public const string LogsTab = nameof(LogsTab);
            public const string BackupPoliciesTitle = nameof(BackupPoliciesTitle);
            public const string BusyIndicatorPopulatingBackupPolicies = nameof(BusyIndicatorPopulatingBackupPolicies);
            /// <summary>
            /// Error keys are ordinary string constants like the rest. Nothing here ties them to
            /// exceptions or error codes.
            /// </summary>
            public const string ErrorBadUserNameOrPassword = nameof(ErrorBadUserNameOrPassword);
            public const string ErrorWindowErrorDetails = nameof(ErrorWindowErrorDetails);
            public const string ErrorWindowGenericError = nameof(ErrorWindowGenericError);
            public const string ErrorWindowTitle = nameof(ErrorWindowTitle);
            public const string BusyIndicatorSavingBackupPolicy = nameof(BusyIndicatorSavingBackupPolicy);
            public const string BusyIndicatorPopulatingCustomSelections = nameof(BusyIndicatorPopulatingCustomSelections);
            public const string BusyIndicatorPopulatingCustomSelectionPaths = nameof(BusyIndicatorPopulatingCustomSelectionPaths);
            public const string DeviceTab = nameof(DeviceTab);
            public const string BusyIndicatorPopulatingDevices = nameof(BusyIndicatorPopulatingDevices);
            public const string RestoreTab = nameof(RestoreTab);
            public const string BusyIndicatorPopulatingRestoreMedia = nameof(BusyIndicatorPopulatingRestoreMedia);
            /// <summary>
            /// The four custom-command descriptions cover each pairing of before or after with
            /// backup or restore. The two instruction keys that follow are separate per operation,
            /// not shared.
            /// </summary>
            public const string CustomCommandAfterBackupDescription = nameof(CustomCommandAfterBackupDescription);
            public const string CustomCommandAfterRestoreDescription = nameof(CustomCommandAfterRestoreDescription);
            public const string CustomCommandBeforeBackupDescription = nameof(CustomCommandBeforeBackupDescription);
            public const string CustomCommandBeforeRestoreDescription = nameof(CustomCommandBeforeRestoreDescription);
            public const string CustomCommandsBackupInstructions = nameof(CustomCommandsBackupInstructions);
            public const string CustomCommandsRestoreInstructions = nameof(CustomCommandsRestoreInstructions);
            public const string BusyIndicatorPopulatingRestoreJobs = nameof(BusyIndicatorPopulatingRestoreJobs);

            /// <summary>
            /// Keys for changing a password. The mismatch key is only text here; the check that
            /// compares the new and confirm values is not in this class.
            /// </summary>
            public const string BusyIndicatorChangingPassword = nameof(BusyIndicatorChangingPassword);
            public const string ChangePasswordButton = nameof(ChangePasswordButton);
            public const string ChangePasswordSuccess = nameof(ChangePasswordSuccess);
            public const string ChangePasswordTitle = nameof(ChangePasswordTitle);
            public const string ErrorChangePassword = nameof(ErrorChangePassword);
            public const string ErrorNewPasswordConfirmPasswordMismatch = nameof(ErrorNewPasswordConfirmPasswordMismatch);
            public const string HelpPageTitle = nameof(HelpPageTitle);
            /// <summary>
            /// The value is this identifier, letters only, exactly as spelled. It is not a web
            /// address, because nameof produces no punctuation.
            /// </summary>
            public const string HttpWwwAlsanixCom = nameof(HttpWwwAlsanixCom);
            public const string LoginPasswordHint = nameof(LoginPasswordHint);
            public const string LoginUserNameRequired = nameof(LoginUserNameRequired);
            
            /// <summary>
            /// These two keys stand alone between the password and license groups. Their grouping
            /// by blank lines has no effect on their values.
            /// </summary>
            public const string ApplicationUpdated = nameof(ApplicationUpdated);
            public const string SilverlightApplicationStorageError = nameof(SilverlightApplicationStorageError);

            /// <summary>
            /// License-related keys. Trial and activated status are two distinct keys, so code
            /// picking a status label must choose between them.
            /// </summary>
            public const string ActivateLicense = nameof(ActivateLicense);
            public const string EvaluationExpiredLicenseMessage = nameof(EvaluationExpiredLicenseMessage);
            public const string BusyIndicatorActivatingLicense = nameof(BusyIndicatorActivatingLicense);
            public const string LicenseKeyLabel = nameof(LicenseKeyLabel);
            public const string LicenseStatusActivated = nameof(LicenseStatusActivated);
            public const string LicenseStatusLabel = nameof(LicenseStatusLabel);
            public const string LicenseStatusTrial = nameof(LicenseStatusTrial);
            public const string SerialNumberLabel = nameof(SerialNumberLabel);
            public const string TrialDaysRemainingLabel = nameof(TrialDaysRemainingLabel);

            /// <summary>
            /// The singular and plural pairs, such as BusyIndicatorPopulatingRole and
            /// BusyIndicatorPopulatingRoles, are separate keys with separate values. Swapping one
            /// for the other selects a different entry.
            /// </summary>
            public const string UsersAndRolesTitle = nameof(UsersAndRolesTitle);
            public const string BusyIndicatorPopulatingRole = nameof(BusyIndicatorPopulatingRole);
            public const string BusyIndicatorPopulatingRoles = nameof(BusyIndicatorPopulatingRoles);
            public const string BusyIndicatorPopulatingUser = nameof(BusyIndicatorPopulatingUser);
            public const string BusyIndicatorPopulatingUsers = nameof(BusyIndicatorPopulatingUsers);
            public const string GroupsTab = nameof(GroupsTab);
            public const string UsersTab = nameof(UsersTab);
            public const string RolesTab = nameof(RolesTab);

            /// <summary>
            /// Tab and busy-indicator keys for notes and logs.
            /// </summary>
            public const string NotesTab = nameof(NotesTab);
            public const string BusyIndicatorPopulatingLogs = nameof(BusyIndicatorPopulatingLogs);
            public const string BusyIndicatorPopulatingNotes = nameof(BusyIndicatorPopulatingNotes);

            /// <summary>
            /// Keys for the configuration screen and license contact details.
            /// </summary>
            public const string ConfigurationTitle = nameof(ConfigurationTitle);
            public const string CompanyName = nameof(CompanyName);
            public const string EmailAddress = nameof(EmailAddress);
            /// <summary>
            /// Inside its own declaration, nameof(Name) resolves to this constant, so the value is
            /// simply "Name".
            /// </summary>
            public const string Name = nameof(Name);
            public const string ActivationRequiredMessage = nameof(ActivationRequiredMessage);
            public const string UpdateLicense = nameof(UpdateLicense);
            public const string BusyIndicatorPopulatingConfiguration = nameof(BusyIndicatorPopulatingConfiguration);

            /// <summary>
            /// Keys for offline activation and license expiry fields. ExpirationDateLabel and
            /// ExpirationDaysRemainingLabel are separate keys for the date and the count.
            /// </summary>
            public const string EvaluationLicenseMessage = nameof(EvaluationLicenseMessage);
            public const string OfflineActivationKeyLabel = nameof(OfflineActivationKeyLabel);
            public const string OfflineActivationLabel = nameof(OfflineActivationLabel);
            public const string HardwareKeyLabel = nameof(HardwareKeyLabel);
            public const string ExpirationDateLabel = nameof(ExpirationDateLabel);
            public const string ExpirationDaysRemainingLabel = nameof(ExpirationDaysRemainingLabel);

            /// <summary>
            /// Device status keys. JobStatus and LastJobStatus form two parallel sets with distinct
            /// values.
            /// </summary>
            public const string BusyIndicatorPopulatingDeviceDetails = nameof(BusyIndicatorPopulatingDeviceDetails);
            public const string AdvancedTab = nameof(AdvancedTab);
            public const string ConnectionStatusBackupClientUnavailable = nameof(ConnectionStatusBackupClientUnavailable);
            public const string ConnectionStatusNotConnected = nameof(ConnectionStatusNotConnected);
            public const string ConnectionStatusOnline = nameof(ConnectionStatusOnline);
            public const string JobStatusCompleted = nameof(JobStatusCompleted);
            public const string JobStatusFailed = nameof(JobStatusFailed);
            public const string JobStatusStarted = nameof(JobStatusStarted);
            public const string JobStatusStopped = nameof(JobStatusStopped);
            public const string JobStatusWarning = nameof(JobStatusWarning);
            public const string LastJobStatusCompleted = nameof(LastJobStatusCompleted);
            public const string LastJobStatusFailed = nameof(LastJobStatusFailed);
            public const string LastJobStatusStarted = nameof(LastJobStatusStarted);
            public const string LastJobStatusStopped = nameof(LastJobStatusStopped);
            /// <summary>
            /// Only the LastJobStatus set has an Unavailable key. No JobStatusUnavailable exists,
            /// so code mapping between the two sets must handle this case itself.
            /// </summary>
            public const string LastJobStatusUnavailable = nameof(LastJobStatusUnavailable);
            public const string LastJobStatusWarning = nameof(LastJobStatusWarning);
            public const string NetworkDevice = nameof(NetworkDevice);
            public const string SelectDevice = nameof(SelectDevice);
            public const string SelectDeviceToAdd = nameof(SelectDeviceToAdd);
            public const string XspDevice = nameof(XspDevice);

            /// <summary>
            /// A single key on its own line. Its value is "SelectDeviceNoDeviceSelected", separate
            /// from SelectDevice and SelectDeviceToAdd above.
            /// </summary>
            public const string SelectDeviceNoDeviceSelected = nameof(SelectDeviceNoDeviceSelected);

            /// <summary>
            /// The collapse and expand keys form a pair. Each has its own value.
            /// </summary>
            public const string CollapseAllGroups = nameof(CollapseAllGroups);
            public const string ExpandAllGroups = nameof(ExpandAllGroups);

            public const string Cancel = nameof(Cancel);

            /// <summary>
            /// Column-header keys for the log window come in three shapes: a singular Header, a
            /// plural Headers and a Text form. For example, ErrorHeader, ErrorsHeader and
            /// ErrorsText are three different keys.
            /// </summary>
            public const string DateTimeHeader = nameof(DateTimeHeader);
            public const string ErrorHeader = nameof(ErrorHeader);
            public const string ErrorsHeader = nameof(ErrorsHeader);
            public const string ErrorsText = nameof(ErrorsText);
            public const string LogWindowTitle = nameof(LogWindowTitle);
            public const string MessageHeader = nameof(MessageHeader);
            public const string MessagesHeader = nameof(MessagesHeader);
            public const string MessagesText = nameof(MessagesText);
            public const string WarningHeader = nameof(WarningHeader);
            public const string WarningsHeader = nameof(WarningsHeader);
            public const string WarningsText = nameof(WarningsText);

            public const string FilesHeader = nameof(FilesHeader);
            public const string FilesText = nameof(FilesText);

            /// <summary>
            /// Despite the word Limit, this constant holds only its own name,
            /// "LogMessageSizeWarningLimit", and not a number. The constant itself sets no size.
            /// </summary>
            public const string LogMessageSizeWarningLimit = nameof(LogMessageSizeWarningLimit);

            /// <summary>
            /// Keys for managing hypervisor hosts: the form labels, the save, close and delete
            /// actions, and the retention settings.
            /// </summary>
            public const string BusyIndicatorLoadingHypervisors = nameof(BusyIndicatorLoadingHypervisors);
            public const string Close = nameof(Close);
            public const string DaysOldToKeep = nameof(DaysOldToKeep);
            public const string Delete = nameof(Delete);
            public const string DeleteConfirmation = nameof(DeleteConfirmation);
            public const string DisplayHypervisor = nameof(DisplayHypervisor);
            public const string GenerationsToKeep = nameof(GenerationsToKeep);
            public const string HostType = nameof(HostType);
            public const string Password = nameof(Password);
            public const string ReplicationSettings = nameof(ReplicationSettings);
            public const string Save = nameof(Save);
            public const string UserName = nameof(UserName);
            public const string AddHost = nameof(AddHost);
            public const string Address = nameof(Address);
            public const string AliasName = nameof(AliasName);
            public const string NoHosts = nameof(NoHosts);
            /// <summary>
            /// The five IsRequired keys each name one form field: alias, host address, host type,
            /// password and user name. Each is looked up separately.
            /// </summary>
            public const string AliasNameIsRequired = nameof(AliasNameIsRequired);
            public const string HostAddressIsRequired = nameof(HostAddressIsRequired);
            public const string HostTypeIsRequired = nameof(HostTypeIsRequired);
            public const string PasswordIsRequired = nameof(PasswordIsRequired);
            public const string UserNameIsRequired = nameof(UserNameIsRequired);
            
            /// <summary>
            /// SFRBSettings is used as it stands. Like every member here, its value is exactly its
            /// own identifier.
            /// </summary>
            public const string SFRBSettings = nameof(SFRBSettings);
            public const string RecoverySnapshotsToKeep = nameof(RecoverySnapshotsToKeep);
            /// <summary>
            /// BackupMode is followed by three mode keys: Differential, Full and Incremental. Each
            /// holds its own name as text.
            /// </summary>
            public const string BackupMode = nameof(BackupMode);
            public const string Differential = nameof(Differential);
            public const string Full = nameof(Full);
            public const string Incremental = nameof(Incremental);
        }
    }
}
