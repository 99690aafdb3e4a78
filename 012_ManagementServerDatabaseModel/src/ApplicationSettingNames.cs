/*
 * Defines the names of application settings as string constants and uses reflection to list them,
 * so a new constant joins the list without any other change. In every constant except
 * DefaultGroup, the value equals the field name.
 */
using System.Linq;
using System.Reflection;

namespace ManagementServer.Database.Model
{
    public class ApplicationSettingNames
    {
        /// <summary>
        /// Reads every public static field and keeps only the const ones, because literal fields
        /// are not init-only. It returns their string values in declaration order, less three
        /// excluded names. Except also removes duplicate values, so two constants holding the same
        /// string appear once.
        /// </summary>
        public static string[] GetAllDefaultSettingNames()
        {
            // FlattenHierarchy matters only if the class gains a base type, since it adds that
            // type's public static fields.
            return typeof(ApplicationSettingNames).GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
                .Where(x => x.IsLiteral && !x.IsInitOnly)
                .Select(f => f.GetRawConstantValue().ToString())
                .Except(new[] { EnableWebHookReceiver, WebHookReceiverSecretKey, AgentLogReadBufferSizeInBytes })
                .ToArray();
        }

        /// <summary>
        /// This one is also returned by GetAllDefaultSettingNames. Its value, with a space, differs
        /// from its field name.
        /// </summary>
        public const string DefaultGroup = "Default Group";
        public const string IgnoreSSLCertificateErrors = "IgnoreSSLCertificateErrors";
        public const string LastCheckedForUpdate = "LastCheckedForUpdate";
        public const string ProductUpdateCompanyName = "ProductUpdateCompanyName";
        public const string ProductUpdateName = "ProductUpdateName";
        public const string ProductUpdateVersion = "ProductUpdateVersion";
        public const string ProductUpdateReleasedDate = "ProductUpdateReleasedDate";
        public const string ProductUpdateDownloadUrl = "ProductUpdateDownloadUrl";
        public const string ProductUpdateInformationUrl = "ProductUpdateInformationUrl";
        public const string ProductUpdateRemindMeAfter = "ProductUpdateRemindMeAfter";
        public const string ProductUpdateSkipVersion = "ProductUpdateSkipVersion";
        /// <summary>
        /// The unit is part of the name: the value is read as minutes.
        /// </summary>
        public const string AgentConnectionStatusCheckTimeIntervalMinutes = "AgentConnectionStatusCheckTimeIntervalMinutes";
        public const string AgentConnectionTimeoutMinutes = "AgentConnectionTimeoutMinutes";
        public const string ApplicationUpdateServerUrl = "ApplicationUpdateServerUrl";
        public const string AutomaticallyCheckForUpdates = "AutomaticallyCheckForUpdates";
        public const string AllowUserRegistration = "AllowUserRegistration";
        public const string EnableDetailedErrors = "EnableDetailedErrors";
        public const string UserRegistrationNotificationSenderEmailAddress = "UserRegistrationNotificationSenderEmailAddress";
        public const string UserRegistrationNotificationSenderName = "UserRegistrationNotificationSenderName";
        public const string UserRegistrationNotificationSubject = "UserRegistrationNotificationSubject";
        public const string UserRegistrationNotificationBody = "UserRegistrationNotificationBody";
        public const string AutoRefreshIntervalMinutes = "AutoRefreshIntervalMinutes";
        public const string EmailServerTypeName = "EmailServerTypeName";
        public const string EmailSenderName = "EmailSenderName";
        public const string EmailSenderAddress = "EmailSenderAddress";
        public const string EmailServerAddress = "EmailServerAddress";
        public const string EmailServerPort = "EmailServerPort";
        public const string EmailServerUseSsl = "EmailServerUseSsl";
        public const string EmailServerRequiresAuthentication = "EmailServerRequiresAuthentication";
        public const string EmailServerUserName = "EmailServerUserName";
        public const string EmailServerPassword = "EmailServerPassword";
        public const string EmailServerRetryCount = "EmailServerRetryCount";
        /// <summary>
        /// The unit is part of the name: the value is read as seconds.
        /// </summary>
        public const string EmailServerTimeoutIntervalInSeconds = "EmailServerTimeoutIntervalInSeconds";
        public const string EnableAutoRefresh = "EnableAutoRefresh";
        public const string EnableDeleteAgentExcessLogs = "EnableDeleteAgentExcessLogs";
        public const string EnableDeleteOldLogs = "EnableDeleteOldLogs";
        public const string HubConnectionUrl = "HubConnectionUrl";
        public const string ProductUpdateReleaseChannels = "ProductUpdateReleaseChannels";
        public const string MaximumLogAgeInDays = "MaximumLogAgeInDays";
        public const string MaximumLogNumberPerAgent = "MaximumLogNumberPerAgent";
        /// <summary>
        /// This constant and the next two are left out of GetAllDefaultSettingNames by its Except
        /// list. They stay usable as names but are not among the listed defaults.
        /// </summary>
        public const string EnableWebHookReceiver = "EnableWebHookReceiver";
        public const string WebHookReceiverSecretKey = "WebHookReceiverSecretKey";
        /// <summary>
        /// A new constant that must stay out of the default list has to be added to the Except
        /// array as well.
        /// </summary>
        public const string AgentLogReadBufferSizeInBytes = "AgentLogReadBufferSizeInBytes";
        public const string UserRegistrationDefaultStorageServerType = "UserRegistrationDefaultStorageServerType";
        public const string UserRegistrationDefaultStorageServerId = "UserRegistrationDefaultStorageServerId";
        /// <summary>
        /// Ticks are 100 ns units, so one hour is 36000000000 ticks.
        /// </summary>
        public const string PeriodicallyRecalculateUsedSpaceIntervalInTicks = "PeriodicallyRecalculateUsedSpaceIntervalInTicks";
        /// <summary>
        /// Being the last const, this one comes last in the array that GetAllDefaultSettingNames
        /// returns.
        /// </summary>
        public const string ManagementServerUrl = "ManagementServerUrl";
    }
}
