/*
 * Holds a flat set of public string constants, reached as
 * ResourceKeys.ApplicationStrings.SomeName, where every value is the exact text of the constant's
 * own identifier. There are no methods, no instances and no mutable state, so nothing has to be
 * called or set up in any order before use. Callers read a constant and get back a string that is
 * spelled and cased exactly like the member they named.
 */
namespace ManagementServer
{
    /// <summary>
    /// A static class cannot be instantiated or inherited, and it declares no members of its own
    /// here. Its only job is to be the outer part of the qualified name
    /// ResourceKeys.ApplicationStrings.
    /// </summary>
    public static class ResourceKeys
    {
        /// <summary>
        /// A const field is implicitly static, so each entry is read through the type, as in
        /// ResourceKeys.ApplicationStrings.Cancel, and never through an object. Identifiers must be
        /// unique within this class, and the compiler rejects a repeated name. Because each value
        /// copies its identifier, the values are unique as well.
        /// </summary>
        public static class ApplicationStrings
        {
            /// <summary>
            /// A const string is a compile-time constant, and the compiler copies its value into
            /// every call site, including call sites in other assemblies. If a value here changes,
            /// code in those assemblies keeps the old text until it is rebuilt. Renaming an
            /// identifier breaks callers at compile time, which is why the value is repeated by
            /// hand rather than derived from the name.
            /// </summary>
            public const string AboutPageTitle = "AboutPageTitle";
            public const string ApplicationName = "ApplicationName";
            /// <summary>
            /// Identifiers beginning with BusyIndicator are spread through the list rather than
            /// grouped together, for example here, at 20 and at 22. Their order has no effect:
            /// const fields are not evaluated in sequence, and nothing in this class depends on
            /// where an entry sits.
            /// </summary>
            public const string BusyIndicatorLoggingIn = "BusyIndicatorLoggingIn";
            public const string Cancel = "Cancel";
            public const string HomePageTitle = "HomePageTitle";
            public const string LoginButton = "LoginButton";
            public const string LoginWindowTitle = "LoginWindowTitle";
            public const string LogOffButton = "LogOffButton";
            public const string OKButton = "OKButton";
            public const string WelcomeMessage = "WelcomeMessage";
            public const string ForgotPasswordButton = "ForgotPasswordButton";
            public const string AgentsAndGroupsTitle = "AgentsAndGroupsTitle";
            public const string BusyIndicatorLoadingAgentsAndGroups = "BusyIndicatorLoadingAgentsAndGroups";
            public const string DashboardTitle = "DashboardTitle";
            public const string BusyIndicatorPopulatingAgentsAndGroups = "BusyIndicatorPopulatingAgentsAndGroups";
            public const string BackupTab = "BackupTab";
            public const string GeneralTab = "GeneralTab";
            public const string LogsTab = "LogsTab";
            public const string BackupPoliciesTitle = "BackupPoliciesTitle";
            public const string BusyIndicatorPopulatingBackupPolicies = "BusyIndicatorPopulatingBackupPolicies";
            /// <summary>
            /// The Error prefix is part of both the identifier and the value. For example,
            /// ErrorBadUsernameOrPassword yields the 26-character text
            /// "ErrorBadUsernameOrPassword", not a shorter form without the prefix.
            /// </summary>
            public const string ErrorBadUsernameOrPassword = "ErrorBadUsernameOrPassword";
            public const string ErrorWindowErrorDetails = "ErrorWindowErrorDetails";
            public const string ErrorWindowGenericError = "ErrorWindowGenericError";
            public const string ErrorWindowTitle = "ErrorWindowTitle";
            public const string BusyIndicatorSavingBackupPolicy = "BusyIndicatorSavingBackupPolicy";
            public const string BusyIndicatorPopulatingCustomSelections = "BusyIndicatorPopulatingCustomSelections";
            public const string BusyIndicatorPopulatingCustomSelectionPaths = "BusyIndicatorPopulatingCustomSelectionPaths";
            public const string DeviceTab = "DeviceTab";
            public const string BusyIndicatorPopulatingDevices = "BusyIndicatorPopulatingDevices";
            public const string RestoreTab = "RestoreTab";
            public const string BusyIndicatorPopulatingRestoreMedia = "BusyIndicatorPopulatingRestoreMedia";
            public const string CustomCommandAfterBackupDescription = "CustomCommandAfterBackupDescription";
            public const string CustomCommandAfterRestoreDescription = "CustomCommandAfterRestoreDescription";
            public const string CustomCommandBeforeBackupDescription = "CustomCommandBeforeBackupDescription";
            public const string CustomCommandBeforeRestoreDescription = "CustomCommandBeforeRestoreDescription";
            public const string CustomCommandsBackupInstructions = "CustomCommandsBackupInstructions";
            public const string CustomCommandsRestoreInstructions = "CustomCommandsRestoreInstructions";
            public const string BusyIndicatorPopulatingRestoreJobs = "BusyIndicatorPopulatingRestoreJobs";
            public const string BusyIndicatorChangingPassword = "BusyIndicatorChangingPassword";
            public const string ChangePasswordButton = "ChangePasswordButton";
            public const string ChangePasswordSuccess = "ChangePasswordSuccess";
            public const string ChangePasswordTitle = "ChangePasswordTitle";
            public const string ErrorChangePassword = "ErrorChangePassword";
            public const string ErrorNewPasswordConfirmPasswordMismatch = "ErrorNewPasswordConfirmPasswordMismatch";
            public const string HelpPageTitle = "HelpPageTitle";
            public const string HttpWwwAlsanixCom = "HttpWwwAlsanixCom";
            public const string LoginPasswordHint = "LoginPasswordHint";
            public const string LoginUserNameRequired = "LoginUserNameRequired";
            public const string ApplicationUpdated = "ApplicationUpdated";
            public const string SilverlightApplicationStorageError = "SilverlightApplicationStorageError";
            public const string ActivateLicense = "ActivateLicense";
            public const string EvaluationExpiredLicenseMessage = "EvaluationExpiredLicenseMessage";
            public const string BusyIndicatorActivatingLicense = "BusyIndicatorActivatingLicense";
            public const string LicenseKeyLabel = "LicenseKeyLabel";
            public const string LicenseStatusActivated = "LicenseStatusActivated";
            public const string LicenseStatusLabel = "LicenseStatusLabel";
            public const string LicenseStatusTrial = "LicenseStatusTrial";
            public const string SerialNumberLabel = "SerialNumberLabel";
            public const string TrialDaysRemainingLabel = "TrialDaysRemainingLabel";
            public const string UsersAndRolesTitle = "UsersAndRolesTitle";
            public const string BusyIndicatorPopulatingRole = "BusyIndicatorPopulatingRole";
            public const string BusyIndicatorPopulatingRoles = "BusyIndicatorPopulatingRoles";
            public const string BusyIndicatorPopulatingUser = "BusyIndicatorPopulatingUser";
            public const string BusyIndicatorPopulatingUsers = "BusyIndicatorPopulatingUsers";
            public const string GroupsTab = "GroupsTab";
            public const string UsersTab = "UsersTab";
            public const string RolesTab = "RolesTab";
            public const string NotesTab = "NotesTab";
            public const string BusyIndicatorPopulatingLogs = "BusyIndicatorPopulatingLogs";
            public const string BusyIndicatorPopulatingNotes = "BusyIndicatorPopulatingNotes";
            public const string ConfigurationTitle = "ConfigurationTitle";
            public const string CompanyName = "CompanyName";
            public const string EmailAddress = "EmailAddress";
            /// <summary>
            /// A member called Name is legal here. Inside this class, the simple name Name refers
            /// to this constant and not to anything else with that name.
            /// </summary>
            public const string Name = "Name";
            public const string ActivationRequiredMessage = "ActivationRequiredMessage";
            public const string UpdateLicense = "UpdateLicense";
            public const string BusyIndicatorPopulatingConfiguration = "BusyIndicatorPopulatingConfiguration";
            public const string EvaluationLicenseMessage = "EvaluationLicenseMessage";
            public const string OfflineActivationKeyLabel = "OfflineActivationKeyLabel";
            public const string OfflineActivationLabel = "OfflineActivationLabel";
            public const string HardwareKeyLabel = "HardwareKeyLabel";
            public const string ExpirationDateLabel = "ExpirationDateLabel";
            public const string ExpirationDaysRemainingLabel = "ExpirationDaysRemainingLabel";
            public const string BusyIndicatorPopulatingDeviceDetails = "BusyIndicatorPopulatingDeviceDetails";
            public const string AdvancedTab = "AdvancedTab";
            /// <summary>
            /// The ConnectionStatus, JobStatus and LastJobStatus entries below are separate
            /// constants with separate values. For example, JobStatusCompleted and
            /// LastJobStatusCompleted differ by their prefix, so passing one where the other is
            /// expected gives a different string.
            /// </summary>
            public const string ConnectionStatusBackupClientUnavailable = "ConnectionStatusBackupClientUnavailable";
            public const string ConnectionStatusNotConnected = "ConnectionStatusNotConnected";
            public const string ConnectionStatusOnline = "ConnectionStatusOnline";
            public const string JobStatusCompleted = "JobStatusCompleted";
            public const string JobStatusFailed = "JobStatusFailed";
            public const string JobStatusStarted = "JobStatusStarted";
            public const string JobStatusStopped = "JobStatusStopped";
            public const string JobStatusWarning = "JobStatusWarning";
            public const string LastJobStatusCompleted = "LastJobStatusCompleted";
            public const string LastJobStatusFailed = "LastJobStatusFailed";
            public const string LastJobStatusStarted = "LastJobStatusStarted";
            public const string LastJobStatusStopped = "LastJobStatusStopped";
            public const string LastJobStatusUnavailable = "LastJobStatusUnavailable";
            public const string LastJobStatusWarning = "LastJobStatusWarning";
            public const string NetworkDevice = "NetworkDevice";
            public const string SelectDevice = "SelectDevice";
            public const string SelectDeviceToAdd = "SelectDeviceToAdd";
            public const string XspDevice = "XspDevice";
            public const string SelectDeviceNoDeviceSelected = "SelectDeviceNoDeviceSelected";
            public const string CollapseAllGroups = "CollapseAllGroups";
            public const string ExpandAllGroups = "ExpandAllGroups";
            public const string ErrorsHeader = "ErrorsHeader";
            public const string ErrorsText = "ErrorsText";
            public const string FilesHeader = "FilesHeader";
            public const string FilesText = "FilesText";
            public const string MessagesHeader = "MessagesHeader";
            public const string MessagesText = "MessagesText";
            public const string WarningsHeader = "WarningsHeader";
            public const string WarningsText = "WarningsText";
            public const string LogWindowTitle = "LogWindowTitle";
            public const string DateTimeHeader = "DateTimeHeader";
            public const string ErrorHeader = "ErrorHeader";
            public const string FileHeader = "FileHeader";
            public const string FileSeqNo = "FileSeqNo";
            public const string FileSize = "FileSize";
            public const string MessageHeader = "MessageHeader";
            public const string WarningHeader = "WarningHeader";
            /// <summary>
            /// Inside this nested class, the simple name Type resolves to this string constant
            /// before it reaches System.Type. Code added to this class that wants the reflection
            /// type must write System.Type in full, although see the note on the System constant
            /// further down.
            /// </summary>
            public const string Type = "Type";
            public const string LogMessageSizeWarningLimit = "LogMessageSizeWarningLimit";
            public const string AddAlert = "AddAlert";
            public const string DestinationReplicationFolderPath = "DestinationReplicationFolderPath";
            public const string VirtualMachinesNotFound = "VirtualMachinesNotFound";
            public const string SelectSourceVirtualMachineForBackup = "SelectSourceVirtualMachineForBackup";
            public const string PleaseSelectDestinationDataStore = "PleaseSelectDestinationDataStore";
            public const string SourceVirtualMachineForBackupTitle = "SourceVirtualMachineForBackupTitle";
            public const string TargetVMwareTitle = "TargetVMwareTitle";
            public const string AddVirtualMachine = "AddVirtualMachine";
            public const string SelectDestinationVirtualMachineForBackup = "SelectDestinationVirtualMachineForBackup";
            public const string ManageHypervisorMachine = "ManageHypervisorMachine";
            public const string ReplicationDestinationHyperVType = "ReplicationDestinationHyperVType";
            public const string ReplicationDestinationHypeVHost = "ReplicationDestinationHypeVHost";
            public const string ReplicationDestinationVMwareType = "ReplicationDestinationVMwareType";
            public const string TargetReplicationTitle = "TargetReplicationTitle";
            public const string TargetHypervisorValidation = "TargetHypervisorValidation";
            public const string Add = "Add";
            public const string DeleteConfirmation = "DeleteConfirmation";
            public const string HypervisorHostsTitle = "HypervisorHostsTitle";
            public const string Update = "Update";
            public const string UpdateAlert = "UpdateAlert";
            public const string EnableCBT = "EnableCBT";
            public const string ConnectUsingDifferentCredentials = "ConnectUsingDifferentCredentials";
            public const string ModifiedDateTimeHeader = "ModifiedDateTimeHeader";
            /// <summary>
            /// The fault and timeout keys from here through ValidationErrors are plain strings like
            /// the rest. Holding one of these values does not create, throw or classify any
            /// exception.
            /// </summary>
            public const string AccessDenied = "AccessDenied";
            public const string AgentFault = "AgentFault";
            public const string AgentIsBusy = "AgentIsBusy";
            public const string AgentUnavailable = "AgentUnavailable";
            public const string BackupClientServiceIsOffline = "BackupClientServiceIsOffline";
            public const string Fault = "Fault";
            public const string PermissionFault = "PermissionFault";
            public const string ServiceFault = "ServiceFault";
            public const string ServiceFaultInvokingService = "ServiceFaultInvokingService";
            public const string TheSelectedAgentIsUnavailableAtThisTime = "TheSelectedAgentIsUnavailableAtThisTime";
            public const string Timeout = "Timeout";
            public const string ValidationErrors = "ValidationErrors";
            public const string DeleteHost = "DeleteHost";
            public const string Hyperv = "Hyperv";
            public const string VMware = "VMware";
            public const string AppendTextToDestinationReplicationName = "AppendTextToDestinationReplicationName";
            public const string FailedToConnectToHypervisor = "FailedToConnectToHypervisor";
            public const string BackupTypeFileLevel = "BackupTypeFileLevel";
            public const string BackupTypeImageLevel = "BackupTypeImageLevel";
            public const string VirtualMachine = "VirtualMachine";
            public const string VirtualMachineFileLevelOrSFRB = "VirtualMachineFileLevelOrSFRB";
            public const string VirtualMachineName = "VirtualMachineName";
            public const string VirtualMachineReplicationOrCopyOrClone = "VirtualMachineReplicationOrCopyOrClone";
            public const string BackupPath = "BackupPath";
            public const string DataStore = "DataStore";
            public const string ParentFolderOrDataCenter = "ParentFolderOrDataCenter";
            public const string DeleteHostConfirmation = "DeleteHostConfirmation";
            public const string DeleteAgentJobConfirmation = "DeleteAgentJobConfirmation";
            public const string DeleteAgentConfirmation = "DeleteAgentConfirmation";
            public const string DeleteAgent = "DeleteAgent";
            public const string BusyIndicatorGettingJob = "BusyIndicatorGettingJob";
            public const string BusyIndicatorSavingJob = "BusyIndicatorSavingJob";
            public const string DestinationHypervisor = "DestinationHypervisor";
            public const string RestoreToAlternateLocation = "RestoreToAlternateLocation";
            public const string RestoreToOriginalLocation = "RestoreToOriginalLocation";
            public const string VHDFolderPath = "VHDFolderPath";
            public const string VirtualMachineRestore = "VirtualMachineRestore";
            public const string VirtualMachineNameValidation = "VirtualMachineNameValidation";
            public const string EmailSettingsCanOnlyBeTestedWhenConnectedToASpecificAgent = "EmailSettingsCanOnlyBeTestedWhenConnectedToASpecificAgent";
            public const string EmailSettingsWhenAgentIsOffline = "EmailSettingsWhenAgentIsOffline";
            public const string EmailSettingsCanOnlyBeTestedOnBackupClientsGreaterThanV12Dot0 = "EmailSettingsCanOnlyBeTestedOnBackupClientsGreaterThanV12Dot0";
            public const string RequiredFieldsForSMTPAuthentication = "RequiredFieldsForSMTPAuthentication";
            public const string OneOrMoreRequiredFieldsAreMissing = "OneOrMoreRequiredFieldsAreMissing";
            public const string TheBackupClientServiceIsUnavailable = "TheBackupClientServiceIsUnavailable";
            public const string RestoreHyperVAlternateLocationPathInvalid = "RestoreHyperVAlternateLocationPathInvalid";
            public const string RestoreHyperVAlternateLocationPathRequired = "RestoreHyperVAlternateLocationPathRequired";
            public const string SFRBCheckHyperVHostHypervisorIsLocalToBackupClientAgentService = "SFRBCheckHyperVHostHypervisorIsLocalToBackupClientAgentService";
            public const string HypervisorAlreadyExists = "HypervisorAlreadyExists";
            /// <summary>
            /// The long message-style identifiers from here through UpdateServiceFailure keep their
            /// exact casing and spelling in the value. Two keys that differ by a single letter or
            /// word, such as TheSpecifiedHypervisorDoesNotExist and
            /// TheSpecifiedHypervisorCouldNotBeFoundInTheBackupClientConfiguration, are distinct
            /// and unrelated strings.
            /// </summary>
            public const string ABackupClientServiceFunctionFailed = "ABackupClientServiceFunctionFailed";
            public const string AGenericExceptionOccurredInTheBackupClientService = "AGenericExceptionOccurredInTheBackupClientService";
            public const string AGenericVirtualizationBaseExceptionOccurredInTheBackupClientService = "AGenericVirtualizationBaseExceptionOccurredInTheBackupClientService";
            public const string AGenericVirtualizationExceptionOccurredInTheBackupClientService = "AGenericVirtualizationExceptionOccurredInTheBackupClientService";
            public const string AnUnexpectedErrorOccurredInTheBackupClientService = "AnUnexpectedErrorOccurredInTheBackupClientService";
            public const string AProcessFailed = "AProcessFailed";
            public const string AScheduleAlreadyExistsForTheSpecifiedBackupJob = "AScheduleAlreadyExistsForTheSpecifiedBackupJob";
            public const string AVirtualMachineCouldNotBeFoundWithTheSpecifiedId = "AVirtualMachineCouldNotBeFoundWithTheSpecifiedId";
            public const string AVolumeShadowCopySnapshotFailed = "AVolumeShadowCopySnapshotFailed";
            public const string CouldNotConnectToTheSpecifiedHypervisor = "CouldNotConnectToTheSpecifiedHypervisor";
            public const string FailedToAddTheVirtualMachineBecauseItsIdIsEmpty = "FailedToAddTheVirtualMachineBecauseItsIdIsEmpty";
            public const string FailedToCheckForBackupClientApplicationUpdates = "FailedToCheckForBackupClientApplicationUpdates";
            public const string FailedToConnectToBackupClientService = "FailedToConnectToBackupClientService";
            public const string FailedToFindAJobScriptFileMatchingTheSpecifiedJobId = "FailedToFindAJobScriptFileMatchingTheSpecifiedJobId";
            public const string FailedToMountTheVirtualDiskBecauseItIsInUseByAnotherProcess = "FailedToMountTheVirtualDiskBecauseItIsInUseByAnotherProcess";
            public const string FailedToObtainTheHypervisorPathBecauseTheRootObjectHasNotBeenSet = "FailedToObtainTheHypervisorPathBecauseTheRootObjectHasNotBeenSet";
            public const string FailedToPerformTheSpecifiedOperationBecauseAJobIsAlreadyRunning = "FailedToPerformTheSpecifiedOperationBecauseAJobIsAlreadyRunning";
            public const string FailedToStartTheJobBecauseAnotherJobIsAlreadyInProgress = "FailedToStartTheJobBecauseAnotherJobIsAlreadyInProgress";
            public const string Information = "Information";
            public const string NoBackupFilesWereFoundInTheSpecifiedDestinationDirectory = "NoBackupFilesWereFoundInTheSpecifiedDestinationDirectory";
            public const string OneOrMoreParametersAreMissing = "OneOrMoreParametersAreMissing";
            public const string OneOrMoreValuesDoNotFallWithinTheExpectedRange = "OneOrMoreValuesDoNotFallWithinTheExpectedRange";
            public const string OneOrMoreValuesWereUnexpected = "OneOrMoreValuesWereUnexpected";
            public const string TheMountOrUnmountOperationFailed = "TheMountOrUnmountOperationFailed";
            public const string TheRequestedOperationFailedBecauseVMwareToolsIsNotRunning = "TheRequestedOperationFailedBecauseVMwareToolsIsNotRunning";
            public const string TheRequestedOperationIsNotSupportedByTheTargetHypervisor = "TheRequestedOperationIsNotSupportedByTheTargetHypervisor";
            public const string TheRequestedReplicationStateChangeIsInvalid = "TheRequestedReplicationStateChangeIsInvalid";
            public const string TheRequestedVirtualMachineCouldNotBeFoundInTheBackupClientConfiguration = "TheRequestedVirtualMachineCouldNotBeFoundInTheBackupClientConfiguration";
            public const string TheRestoreOperationFailedForTheSpecifiedBackupJob = "TheRestoreOperationFailedForTheSpecifiedBackupJob";
            public const string TheSpecifiedHypervisorCouldNotBeFoundInTheBackupClientConfiguration = "TheSpecifiedHypervisorCouldNotBeFoundInTheBackupClientConfiguration";
            public const string TheSpecifiedHypervisorDoesNotExist = "TheSpecifiedHypervisorDoesNotExist";
            public const string TheSpecifiedHypervisorTypeIsNotSupported = "TheSpecifiedHypervisorTypeIsNotSupported";
            public const string TheSpecifiedJobIsNotRunning = "TheSpecifiedJobIsNotRunning";
            public const string TheSpecifiedJobWasNotFoundInTheBackupClientConfiguration = "TheSpecifiedJobWasNotFoundInTheBackupClientConfiguration";
            public const string TheSpecifiedServiceUrlIsInvalid = "TheSpecifiedServiceUrlIsInvalid";
            public const string TheSpecifiedSourceAndTargetVirtualMachinesAppearToBeTheSame = "TheSpecifiedSourceAndTargetVirtualMachinesAppearToBeTheSame";
            public const string TheSpecifiedVirtualMachineAlreadyExistsInTheBackupClientConfiguration = "TheSpecifiedVirtualMachineAlreadyExistsInTheBackupClientConfiguration";
            /// <summary>
            /// There is no length limit on a const string beyond general string limits, so this
            /// very long identifier produces a value of the same length, character for character.
            /// </summary>
            public const string TheTargetVirtualMachineExistsButDoesNotBelongToTheSourceVirtualMachinePleaseProvideADifferentTargetFolderOrTargetVirtualMachineName = "TheTargetVirtualMachineExistsButDoesNotBelongToTheSourceVirtualMachinePleaseProvideADifferentTargetFolderOrTargetVirtualMachineName";
            public const string TheVirtualMachineHasBeenReassignedToTheRequestingHost = "TheVirtualMachineHasBeenReassignedToTheRequestingHost";
            public const string UpdateServiceFailure = "UpdateServiceFailure";
            public const string DestinationRestoreFolderPathRequired = "DestinationRestoreFolderPathRequired";
            public const string SelectSourceVirtualMachineRequired = "SelectSourceVirtualMachineRequired";
            public const string RestoreDestinationHypervisorRequired = "RestoreDestinationHypervisorRequired";
            public const string InvalidCredentials = "InvalidCredentials";
            public const string SourceVirtualMachineForReplicationTitle = "SourceVirtualMachineForReplicationTitle";
            public const string SelectDestinationVirtualMachineValidationForReplication = "SelectDestinationVirtualMachineValidationForReplication";
            public const string SelectSourceVirtualMachineForReplication = "SelectSourceVirtualMachineForReplication";
            public const string RetentionOff = "RetentionOff";
            public const string RetentionOn = "RetentionOn";
            public const string NoEncryption = "NoEncryption";
            public const string EncryptionType = "EncryptionType";
            public const string ACLBackupSecurityAndPermissions = "ACLBackupSecurityAndPermissions";
            public const string AntiVirus = "AntiVirus";
            public const string AutomaticallyEjectMediaAtTheEndOfJob = "AutomaticallyEjectMediaAtTheEndOfJob";
            public const string BackupEmptyFolders = "BackupEmptyFolders";
            public const string BackupMode = "BackupMode";
            public const string BaseImageFilePath = "BaseImageFilePath";
            public const string Browse = "Browse";
            public const string CompressBackup = "CompressBackup";
            public const string ConnectToYourSQLServer = "ConnectToYourSQLServer";
            public const string Differential = "Differential";
            public const string EnableDriveLetterManagement = "EnableDriveLetterManagement";
            public const string EnableOpenFileBackup = "EnableOpenFileBackup";
            public const string EncryptFilesOnBackup = "EncryptFilesOnBackup";
            public const string Encryption = "Encryption";
            public const string Filters = "Filters";
            public const string ForceDatabasesToBeBackedupInFullMode = "ForceDatabasesToBeBackedupInFullMode";
            public const string Forensic = "Forensic";
            public const string ForensicDirect = "ForensicDirect";
            public const string Full = "Full";
            public const string ImageType = "ImageType";
            public const string Incremental = "Incremental";
            public const string IntegratedSecurity = "IntegratedSecurity";
            public const string KeepLastBackup = "KeepLastBackup";
            public const string MediaChunk = "MediaChunk";
            public const string NoChunk = "NoChunk";
            public const string OverwriteLastBackup = "OverwriteLastBackup";
            public const string ProtectEncryptionFilesPrivacyAndSecurityMessage = "ProtectEncryptionFilesPrivacyAndSecurityMessage";
            /// <summary>
            /// Digits and the word "to" in an identifier, as in Between8to20Length, are only text.
            /// This class performs no length or range check, and the value is just the identifier
            /// string.
            /// </summary>
            public const string SecretEncryptionKeyValidationRangeBetween8to20Length = "SecretEncryptionKeyValidationRangeBetween8to20Length";
            public const string SecretKey = "SecretKey";
            public const string Snapshot = "Snapshot";
            /// <summary>
            /// C# identifiers are case-sensitive, and the values copy that casing. SqlSecurity and
            /// SQLServer keep their different capitalisation in their strings, and an ordinal
            /// comparison would treat "SQL" and "Sql" as different.
            /// </summary>
            public const string SqlSecurity = "SqlSecurity";
            public const string SQLServer = "SQLServer";
            public const string UsedSector = "UsedSector";
            public const string VerifyDataAfterBackup = "VerifyDataAfterBackup";
            public const string VerifySecretKey = "VerifySecretKey";
            public const string WriteMode = "WriteMode";
            public const string Advanced = "Advanced";
            public const string AutomaticallyRefreshWhenSwitchingToRestoreAfterBackupsComplete = "AutomaticallyRefreshWhenSwitchingToRestoreAfterBackupsComplete";
            public const string CustomCommands = "CustomCommands";
            public const string Days = "Days";
            public const string EditDefaultExcludeFilter = "EditDefaultExcludeFilter";
            public const string MinimumFreeSpaceToLeaveOnSystemDirectoryDrive = "MinimumFreeSpaceToLeaveOnSystemDirectoryDrive";
            public const string MinimumFreeSpaceToLeaveOnTempDirectoryDrive = "MinimumFreeSpaceToLeaveOnTempDirectoryDrive";
            public const string Months = "Months";
            public const string NetworkCredentials = "NetworkCredentials";
            public const string Notification = "Notification";
            public const string Password = "Password";
            public const string RestoreByTimeRestorableWindow = "RestoreByTimeRestorableWindow";
            public const string RunAs = "RunAs";
            public const string SecondsToWait = "SecondsToWait";
            public const string TemporaryFilesDirectory = "TemporaryFilesDirectory";
            public const string TemporaryFilesDirectoryRequiredARestart = "TemporaryFilesDirectoryRequiredARestart";
            public const string TimedPrompts = "TimedPrompts";
            public const string Username = "Username";
            public const string WaitForASpecifiedNumberOfSeconds = "WaitForASpecifiedNumberOfSeconds";
            public const string WaitIndefinitely = "WaitIndefinitely";
            public const string WaitTheDefaultAmountOfTime = "WaitTheDefaultAmountOfTime";
            public const string Weeks = "Weeks";
            public const string WhenATimedPromptIsDisplayed = "WhenATimedPromptIsDisplayed";
            public const string Years = "Years";
            /// <summary>
            /// AES128, AES192 and AES256 are three separate strings. No key size or cipher setting
            /// is held here, only the identifier text.
            /// </summary>
            public const string AES128 = "AES128";
            public const string AES192 = "AES192";
            public const string AES256 = "AES256";
            public const string ReplicationSettings = "ReplicationSettings";
            public const string SFRBSettings = "SFRBSettings";
            public const string BusyIndicatorPleaseWait = "BusyIndicatorPleaseWait";
            public const string Next = "Next";
            public const string Previous = "Previous";
            public const string ToProceedClickNext = "ToProceedClickNext";
            public const string IPAddress = "IPAddress";
            public const string Connected = "Connected";
            public const string DevicesAreReadOnly = "DevicesAreReadOnly";
            public const string MachineName = "MachineName";
            public const string UniqueId = "UniqueId";
            public const string FriendlyName = "FriendlyName";
            public const string AgentFriendlyNameIsRequired = "AgentFriendlyNameIsRequired";
            public const string AgentFriendlyNameIsRestrictedTo50Characters = "AgentFriendlyNameIsRestrictedTo50Characters";
            public const string Group = "Group";
            public const string LicenseType = "LicenseType";
            public const string ClientVersion = "ClientVersion";
            public const string ClientType = "ClientType";
            public const string License = "License";
            public const string LicenseIsRestrictedTo64Characters = "LicenseIsRestrictedTo64Characters";
            public const string NetworkPath = "NetworkPath";
            public const string NetworkPathIsRequired = "NetworkPathIsRequired";
            public const string NetworkPathIsRestrictedTo259characters = "NetworkPathIsRestrictedTo259characters";
            public const string Domain = "Domain";
            public const string DomainIsRestrictedTo127Characters = "DomainIsRestrictedTo127Characters";
            public const string UsernameIsRestrictedTo127Characters = "UsernameIsRestrictedTo127Characters";
            public const string PasswordIsRestrictedTo127Characters = "PasswordIsRestrictedTo127Characters";
            public const string UsernameIsRequired = "UsernameIsRequired";
            public const string PasswordIsRequired = "PasswordIsRequired";
            public const string PasswordConfirmationDoesNotMatchThePassword = "PasswordConfirmationDoesNotMatchThePassword";
            public const string EncryptionKeyIsRequired = "EncryptionKeyIsRequired";
            public const string EncryptionKeyConfirmationDoesNotMatchTheSecretKey = "EncryptionKeyConfirmationDoesNotMatchTheSecretKey";
            public const string TemporaryDirectoryIsInvalid = "TemporaryDirectoryIsInvalid";
            public const string ServerAddress = "ServerAddress";
            public const string ServerAddressIsRequired = "ServerAddressIsRequired";
            public const string ServerAddressIsRestrictedTo64Characters = "ServerAddressIsRestrictedTo64Characters";
            public const string ServerPort = "ServerPort";
            /// <summary>
            /// The underscore in ServerPortMustBeBetween1_65535 is kept in the value. The numbers 1
            /// and 65535 exist only inside that string and are not exposed as numeric bounds
            /// anywhere in this class.
            /// </summary>
            public const string ServerPortMustBeBetween1_65535 = "ServerPortMustBeBetween1_65535";
            public const string WindowsAuthentication = "WindowsAuthentication";
            public const string UsernameIsRestrictedTo64Characters = "UsernameIsRestrictedTo64Characters";
            public const string PasswordIsRestrictedTo64Characters = "PasswordIsRestrictedTo64Characters";
            public const string ConfirmPassword = "ConfirmPassword";
            public const string UsePasswordForEncryptionKey = "UsePasswordForEncryptionKey";
            public const string EncryptionKey = "EncryptionKey";
            public const string EncryptionKeyIsRestrictedTo64Characters = "EncryptionKeyIsRestrictedTo64Characters";
            public const string ConfirmEncryptionKey = "ConfirmEncryptionKey";
            public const string EncryptionKeyHint = "EncryptionKeyHint";
            public const string EncryptionKeyHintIsRestrictedTo64Characters = "EncryptionKeyHintIsRestrictedTo64Characters";
            public const string SendDeletedFiles = "SendDeletedFiles";
            public const string LimitNetworkBandwidth = "LimitNetworkBandwidth";
            public const string MaximumNetworkBandwidth = "MaximumNetworkBandwidth";
            public const string MaximumNetworkBandwidthMustBeBetween1_2097151 = "MaximumNetworkBandwidthMustBeBetween1_2097151";
            /// <summary>
            /// CPUUtilization and CpuUtilizationMustBeBetween1_100 differ in case as well as
            /// length. Code that builds one key from the other by appending text would not match,
            /// because the prefixes "CPU" and "Cpu" are not equal in an ordinal comparison.
            /// </summary>
            public const string CPUUtilization = "CPUUtilization";
            public const string CpuUtilizationMustBeBetween1_100 = "CpuUtilizationMustBeBetween1_100";
            public const string TemporaryDirectory = "TemporaryDirectory";
            public const string TemporaryDirectoryIsRequired = "TemporaryDirectoryIsRequired";
            public const string TemporaryDirectoryIsRestrictedTo256Characters = "TemporaryDirectoryIsRestrictedTo256Characters";
            public const string BlockIfMasterKeyIsOn = "BlockIfMasterKeyIsOn";
            public const string EncryptionTypeMustBeBetween0_30 = "EncryptionTypeMustBeBetween0_30";
            public const string ForceDESEncryption = "ForceDESEncryption";
            public const string ConfigurationPath = "ConfigurationPath";
            public const string TheFileSystemPathWhereTheDeviceConfigurationFilesExBackupClientIniAreSaved = "TheFileSystemPathWhereTheDeviceConfigurationFilesExBackupClientIniAreSaved";
            public const string ConfigurationPathIsRestrictedTo256Characters = "ConfigurationPathIsRestrictedTo256Characters";
            public const string EmptyTemporaryDirectory = "EmptyTemporaryDirectory";
            /// <summary>
            /// The underscore inside this identifier is kept exactly in the value, so the string
            /// contains "Folders_This" at that point.
            /// </summary>
            public const string AreYouSureYouWantToDeleteTheTemporaryBackupFilesFolders_ThisWillRemoveAllTheStoredFilesUsedForTheFastBitBackupProcess = "AreYouSureYouWantToDeleteTheTemporaryBackupFilesFolders_ThisWillRemoveAllTheStoredFilesUsedForTheFastBitBackupProcess";
            public const string AreYouSure = "AreYouSure";
            public const string DeleteGroup = "DeleteGroup";
            public const string AlertRangeDays = "AlertRangeDays";
            public const string UserAlertRangeDaysIsRequired = "UserAlertRangeDaysIsRequired";
            /// <summary>
            /// 2147483647 in identifiers here and in the Repeat entries is the value of
            /// int.MaxValue. It appears only as text in the key and imposes no limit on any number.
            /// </summary>
            public const string UserAlertRangeDaysMustBeBetween0_2147483647 = "UserAlertRangeDaysMustBeBetween0_2147483647";
            public const string UserDescriptionIsRestrictedTo128Characters = "UserDescriptionIsRestrictedTo128Characters";
            public const string DescriptionIsRequired = "DescriptionIsRequired";
            public const string UserEmailAddressIsRestrictedTo128Characters = "UserEmailAddressIsRestrictedTo128Characters";
            public const string UserEmailAddressIsInvalid = "UserEmailAddressIsInvalid";
            public const string UserPasswordIsRequired = "UserPasswordIsRequired";
            public const string UserPasswordIsRestrictedTo50Characters = "UserPasswordIsRestrictedTo50Characters";
            public const string ConfirmPasswordIsRequired = "ConfirmPasswordIsRequired";
            public const string ConfirmPasswordIsRestrictedTo50Characters = "ConfirmPasswordIsRestrictedTo50Characters";
            public const string PasswordHint = "PasswordHint";
            public const string UserPasswordHintIsRestrictedTo255Characters = "UserPasswordHintIsRestrictedTo255Characters";
            public const string Role = "Role";
            public const string UserRoleIsRequired = "UserRoleIsRequired";
            public const string Address = "Address";
            public const string AliasName = "AliasName";
            public const string AliasNameIsRequired = "AliasNameIsRequired";
            public const string HostAddressIsRequired = "HostAddressIsRequired";
            public const string HostType = "HostType";
            public const string HostTypeIsRequired = "HostTypeIsRequired";
            public const string OSVersion = "OSVersion";
            public const string OldPassword = "OldPassword";
            public const string NewPassword = "NewPassword";
            public const string DeviceName = "DeviceName";
            public const string DeviceNameIsRequired = "DeviceNameIsRequired";
            public const string DeviceNameIsRestrictedTo99Characters = "DeviceNameIsRestrictedTo99Characters";
            public const string CreatedDate = "CreatedDate";
            public const string ModifiedDate = "ModifiedDate";
            public const string Deleted = "Deleted";
            public const string Status = "Status";
            public const string StatusType = "StatusType";
            public const string StatusUpdated = "StatusUpdated";
            public const string FileSystem = "FileSystem";
            public const string FileSystemIsRestrictedTo32Characters = "FileSystemIsRestrictedTo32Characters";
            /// <summary>
            /// UsernameIsRestrictedTo50Characters sits alongside
            /// UsernameIsRestrictedTo127Characters and UsernameIsRestrictedTo64Characters. These
            /// are three unrelated constants, so editing one value leaves the other two unchanged.
            /// </summary>
            public const string UsernameIsRestrictedTo50Characters = "UsernameIsRestrictedTo50Characters";
            public const string DeleteRole = "DeleteRole";
            public const string DeleteUser = "DeleteUser";
            public const string AnOfflineActivationKeyIsRequired = "AnOfflineActivationKeyIsRequired";
            public const string LicenseServerUnavailable = "LicenseServerUnavailable";
            public const string LicenseActivation = "LicenseActivation";
            public const string LicenseActivatedSuccessfullyThankYouForChoosingAlsaNix = "LicenseActivatedSuccessfullyThankYouForChoosingAlsaNix";
            public const string FailedToActivateLicense = "FailedToActivateLicense";
            public const string BackupDestinationIsRequired = "BackupDestinationIsRequired";
            public const string BackupDestinationIsRestrictedTo256Characters = "BackupDestinationIsRestrictedTo256Characters";
            public const string BackupDestinationMustHaveAValidFileName = "BackupDestinationMustHaveAValidFileName";
            public const string BackupDestinationMustHaveNbdFileExtension = "BackupDestinationMustHaveNbdFileExtension";
            public const string VirtualMachineBackupDestinationMustNotHaveNbdFileExtension = "VirtualMachineBackupDestinationMustNotHaveNbdFileExtension";
            public const string BackupDestinationMediaNameIsRestrictedTo100Characters = "BackupDestinationMediaNameIsRestrictedTo100Characters";
            public const string BackupDestinationIsInvalid = "BackupDestinationIsInvalid";
            public const string BackupPolicyNameIsRequired = "BackupPolicyNameIsRequired";
            public const string BackupPolicyNameIsRestrictedTo50Characters = "BackupPolicyNameIsRestrictedTo50Characters";
            public const string BackupPolicyDescriptionIsRequired = "BackupPolicyDescriptionIsRequired";
            public const string BackupPolicyDescriptionIsRestrictedTo200Characters = "BackupPolicyDescriptionIsRestrictedTo200Characters";
            public const string BackupNameIsRequired = "BackupNameIsRequired";
            public const string BackupNameIsRestrictedTo100Characters = "BackupNameIsRestrictedTo100Characters";
            public const string BackupPolicyNameAlreadyExists = "BackupPolicyNameAlreadyExists";
            public const string FirstRunDateIsRequired = "FirstRunDateIsRequired";
            public const string LowerBoundRandomTimeIsRequired = "LowerBoundRandomTimeIsRequired";
            public const string UpperBoundRandomTimeIsRequired = "UpperBoundRandomTimeIsRequired";
            public const string SpecificTimeIsRequired = "SpecificTimeIsRequired";
            /// <summary>
            /// The Repeat...MustBeBetween entries differ only in the time unit and the numbers
            /// inside the name. For example, RepeatMonthsMustBeBetween1_31 and
            /// RepeatMonthsMustBeBetween0_2147483647 are both present as distinct keys and do not
            /// clash.
            /// </summary>
            public const string RepeatMinutesMustBeBetween0_2147483647 = "RepeatMinutesMustBeBetween0_2147483647";
            public const string RepeatSecondsMustBeBetween0_2147483647 = "RepeatSecondsMustBeBetween0_2147483647";
            public const string RepeatHoursMustBeBetween0_2147483647 = "RepeatHoursMustBeBetween0_2147483647";
            public const string RepeatDaysMustBeBetween0_2147483647 = "RepeatDaysMustBeBetween0_2147483647";
            public const string AtLeastOneDayOfTheWeekIsRequired = "AtLeastOneDayOfTheWeekIsRequired";
            public const string RepeatWeeksMustBeBetween0_2147483647 = "RepeatWeeksMustBeBetween0_2147483647";
            public const string RepeatMonthsMustBeBetween1_31 = "RepeatMonthsMustBeBetween1_31";
            public const string RepeatMonthsMustBeBetween0_2147483647 = "RepeatMonthsMustBeBetween0_2147483647";
            public const string FirstRunDateMustBeBetween0And1 = "FirstRunDateMustBeBetween0And1";
            public const string FirstRun = "FirstRun";
            public const string RepeatEvery = "RepeatEvery";
            public const string Repeat = "Repeat";
            public const string RunOn = "RunOn";
            public const string NoSchedule = "NoSchedule";
            public const string OneTime = "OneTime";
            public const string Minute = "Minute";
            public const string Hourly = "Hourly";
            public const string Daily = "Daily";
            public const string Weekly = "Weekly";
            public const string Monthly = "Monthly";
            public const string CustomSelectionNameIsRequired = "CustomSelectionNameIsRequired";
            public const string CustomSelectionNameIsRestrictedTo50Characters = "CustomSelectionNameIsRestrictedTo50Characters";
            public const string CustomSelectionDescriptionIsRestrictedTo128Characters = "CustomSelectionDescriptionIsRestrictedTo128Characters";
            public const string CustomSelectionIncludeMaskIsRestrictedTo3072Characters = "CustomSelectionIncludeMaskIsRestrictedTo3072Characters";
            public const string CustomSelectionIncludeMaskIsInvalid = "CustomSelectionIncludeMaskIsInvalid";
            public const string CustomSelectionExcludeMaskIsRestrictedTo3072Characters = "CustomSelectionExcludeMaskIsRestrictedTo3072Characters";
            public const string CustomSelectionExcludeMaskIsInvalid = "CustomSelectionExcludeMaskIsInvalid";
            public const string CustomSelectionPathTypeIsRequired = "CustomSelectionPathTypeIsRequired";
            public const string CustomSelectionPathIsRequired = "CustomSelectionPathIsRequired";
            public const string CustomSelectionPathIsRestrictedTo512Characters = "CustomSelectionPathIsRestrictedTo512Characters";
            public const string CustomSelectionPathIsInvalid = "CustomSelectionPathIsInvalid";
            public const string CustomSelectionPathIsInvalidTheExpectedFormatIs = "CustomSelectionPathIsInvalidTheExpectedFormatIs";
            public const string Settings = "Settings";
            public const string AlternateRestoreLocationIsRequired = "AlternateRestoreLocationIsRequired";
            public const string AlternateRestoreLocationIsInvalid = "AlternateRestoreLocationIsInvalid";
            public const string EmailSenderNameIsRequired = "EmailSenderNameIsRequired";
            public const string EmailSenderNameIsRestrictedTo50Characters = "EmailSenderNameIsRestrictedTo50Characters";
            public const string SenderEmailAddressIsRequired = "SenderEmailAddressIsRequired";
            public const string SenderEmailAddressIsRestrictedTo128Characters = "SenderEmailAddressIsRestrictedTo128Characters";
            public const string SenderEmailAddressIsInvalid = "SenderEmailAddressIsInvalid";
            public const string SmtpServerAddressIsRequired = "SmtpServerAddressIsRequired";
            public const string SmtpServerAddressIsRestrictedTo50Characters = "SmtpServerAddressIsRestrictedTo50Characters";
            public const string SmtpServerPortMustBeBetween0_2147483647 = "SmtpServerPortMustBeBetween0_2147483647";
            public const string SmtpServerAuthenticationUsernameIsRequired = "SmtpServerAuthenticationUsernameIsRequired";
            public const string SmtpServerAuthenticationUsernameIsRestrictedTo50Characters = "SmtpServerAuthenticationUsernameIsRestrictedTo50Characters";
            public const string SmtpServerAuthenticationPasswordIsRequired = "SmtpServerAuthenticationPasswordIsRequired";
            public const string SmtpServerAuthenticationPasswordIsRestrictedTo256Characters = "SmtpServerAuthenticationPasswordIsRestrictedTo256Characters";
            public const string RetriesIsInvalid = "RetriesIsInvalid";
            public const string TimeoutIntervalIsInvalid = "TimeoutIntervalIsInvalid";
            public const string RecipientEmailAddressIsRequired = "RecipientEmailAddressIsRequired";
            public const string RecipientEmailAddressIsRestrictedTo128Characters = "RecipientEmailAddressIsRestrictedTo128Characters";
            public const string RecipientToEmailAddressIsInvalid = "RecipientToEmailAddressIsInvalid";
            public const string RecipientCcEmailAddressIsRestrictedTo128Characters = "RecipientCcEmailAddressIsRestrictedTo128Characters";
            public const string RecipientCcEmailAddressIsInvalid = "RecipientCcEmailAddressIsInvalid";
            public const string TestEmailSettings = "TestEmailSettings";
            public const string TestEmailSentSuccessfully = "TestEmailSentSuccessfully";
            public const string TestEmailNotSentSuccessfullyPleaseCheckYourEmailSettingsForAnyErrors = "TestEmailNotSentSuccessfullyPleaseCheckYourEmailSettingsForAnyErrors";
            /// <summary>
            /// ReadOnly, Hidden and System are plain string constants here. They are not members of
            /// System.IO.FileAttributes and carry no numeric flag value.
            /// </summary>
            public const string ReadOnly = "ReadOnly";
            public const string FilesThatCanBeReadButCannotBeWrittenOrDeleted = "FilesThatCanBeReadButCannotBeWrittenOrDeleted";
            public const string Hidden = "Hidden";
            public const string FilesThatAreNotIncludedInAnOrdinaryListing = "FilesThatAreNotIncludedInAnOrdinaryListing";
            /// <summary>
            /// Inside this nested class, the simple name System finds this string constant first. A
            /// qualified name such as System.String written inside the class would then look for a
            /// member called String on a string and fail to compile, so such code needs the
            /// global::System form.
            /// </summary>
            public const string System = "System";
            public const string FilesThatArePartOfTheOperatingSystem = "FilesThatArePartOfTheOperatingSystem";
            public const string RunAsUserIsRequired = "RunAsUserIsRequired";
            public const string RunAsDomainNameIsRestrictedTo50Characters = "RunAsDomainNameIsRestrictedTo50Characters";
            public const string RunAsUserNameIsRequired = "RunAsUserNameIsRequired";
            public const string RunAsUserNameIsRestrictedTo50Characters = "RunAsUserNameIsRestrictedTo50Characters";
            public const string RunAsUserPasswordIsRequired = "RunAsUserPasswordIsRequired";
            public const string RunAsUserPasswordIsRestrictedTo256Characters = "RunAsUserPasswordIsRestrictedTo256Characters";
            public const string Credentials = "Credentials";
            /// <summary>
            /// Adding a key means adding another public const string whose value matches its
            /// identifier. Entries can go anywhere in the list, and the compiler rejects a name
            /// that is already used.
            /// </summary>
            public const string AccessGranted = "AccessGranted";
        }
    }
}
