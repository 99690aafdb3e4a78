/*
 * Reads and writes the server's application settings, each kept as one named row with a string
 * value in the application_settings set of the database context. Typed getters share private
 * helpers that find a row by name and parse it as bool, int, string, version or round-trip date.
 * Depending on the helper and the default passed, a missing or unparseable row returns that
 * default or throws a WCF validation fault. Setters stage changes through Update extension calls
 * or InsertOrUpdateSetting and finish with one SaveChanges, so a group of related settings is
 * written together; Insert and Delete only stage changes and leave saving to the caller. The web
 * hook secret is encrypted on write and decrypted on read.
 */
using AutoMapper;
using FluentValidation;
using ManagementServer.Database.Model;
using ManagementServer.Database.Model.Extensions;
using ManagementServer.Database.Model.Localization;
using ManagementServer.Service.BLL.Extensions;
using ManagementServer.Service.BLL.Factories;
using ManagementServer.Service.BLL.Models;
using System;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using Encryption;
using Microsoft.Extensions.Logging;

namespace ManagementServer.Service.BLL.Repository
{
    // We don't want to return models from a repo, for now this is an exception.
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "AutoMapper handles this")]
    public class ApplicationSettingsRepository
    {
        /// <summary>
        /// Shared by every method; all staged changes go through this one context, so a SaveChanges
        /// in any method also commits whatever other calls on this instance staged earlier.
        /// </summary>
        private readonly ManagementServerDatabase context;
        /// <summary>
        /// May be null; only GetUserRegistrationSettings uses it, and only when the stored email
        /// server type is the built-in one.
        /// </summary>
        private readonly IMapper mappingEngine;
        /// <summary>
        /// May be null; only GetProductUpdateCache uses it, to get the object it then fills.
        /// </summary>
        private readonly IProductUpdateCacheFactory productUpdateCacheFactory;

        ///<param name="mappingEngine">Provide to enable functions which use AutoMapper, such as Update with emailServerSettings</param>
        ///<param name="productUpdateCacheFactory">Provide to enable functions which use it, such as GetProductUpdateCache</param>
        public ApplicationSettingsRepository(
            ManagementServerDatabase context,
            IMapper mappingEngine = null,
            IProductUpdateCacheFactory productUpdateCacheFactory = null)
        {
            // The optional dependencies default to null, so callers that only read simple settings
            // can pass just the context.
            this.context = context;
            this.mappingEngine = mappingEngine;
            this.productUpdateCacheFactory = productUpdateCacheFactory;
        }

        /// <summary>
        /// Passes false as default, so a missing or unparseable row reads as false instead of
        /// throwing, unlike GetSecuritySettings, which reads the same row with no default.
        /// </summary>
        public bool GetIgnoreSSLCertificateErrorsSetting()
        {
            return GetBoolSetting("IgnoreSSLCertificateErrors", false);
        }

        /// <summary>
        /// Defaults to false when the row is missing or not a valid bool;
        /// GetUserRegistrationSettings reads the same row without a default and throws instead.
        /// </summary>
        public bool GetAllowUserRegistrationSetting()
        {
            return GetBoolSetting("AllowUserRegistration", false);
        }

        /// <summary>
        /// Falls back to false when the row is absent or not a valid bool.
        /// </summary>
        public bool GetEnableDetailedErrors()
        {
            return GetBoolSetting("EnableDetailedErrors", false);
        }

        /// <summary>
        /// No default is passed, so a missing row throws the validation fault; a stored empty
        /// string is returned as is.
        /// </summary>
        public string GetHubConnectionUrl()
        {
            return GetStringSetting("HubConnectionUrl");
        }

        public void SetHubConnectionUrl(string hubConnectionUrl)
        {
            // The value is only staged by the extension; the following SaveChanges writes it.
            context.application_settings.Update("HubConnectionUrl", hubConnectionUrl);
            context.SaveChanges();
        }

        public void SetIgnoreSSLCertificateErrorsSetting(bool ignoreSslCertificateErrors)
        {
            // Goes through a dedicated extension for this row rather than the generic Update call,
            // then saves.
            context.application_settings.SetIgnoreSSLCertificateErrors(ignoreSslCertificateErrors);
            context.SaveChanges();
        }

        public void SetAllowUserRegistrationSetting(bool allowUserRegistration)
        {
            context.application_settings.Update("AllowUserRegistration", allowUserRegistration);
            context.SaveChanges();
        }

        public void SetAutomaticallyCheckForUpdatesSetting(bool automaticallyCheckForUpdates)
        {
            context.application_settings.Update("AutomaticallyCheckForUpdates", automaticallyCheckForUpdates);
            context.SaveChanges();
        }

        // agent
        #region AgentSettings

        public AgentApplicationSettings GetAgentSettings()
        {
            // Each int or bool read here has no default, so one missing or non-numeric row makes
            // the whole call throw the validation fault. GetOldestAcceptableLogDate depends on
            // this method.
            return new AgentApplicationSettings
            {
                AgentConnectionStatusCheckTimeIntervalMinutes = GetIntSetting("AgentConnectionStatusCheckTimeIntervalMinutes"),
                AgentConnectionTimeoutMinutes = GetIntSetting("AgentConnectionTimeoutMinutes"),
                EnableDeleteAgentExcessLogs = GetBoolSetting("EnableDeleteAgentExcessLogs"),
                EnableDeleteOldLogs = GetBoolSetting("EnableDeleteOldLogs"),
                MaximumLogAgeInDays = GetIntSetting("MaximumLogAgeInDays"),
                MaximumLogNumberPerAgent = GetIntSetting("MaximumLogNumberPerAgent"),
                LogReadBufferSizeInBytes = context.application_settings.GetAgentLogReadBufferSizeInBytes()
            };
        }

        /// <summary>
        /// Stages all seven agent values and saves them in one SaveChanges, so they are committed
        /// together.
        /// </summary>
        public void UpdateAgentSettings(AgentApplicationSettings settings)
        {
            context.application_settings.Update("AgentConnectionStatusCheckTimeIntervalMinutes", settings.AgentConnectionStatusCheckTimeIntervalMinutes);
            context.application_settings.Update("AgentConnectionTimeoutMinutes", settings.AgentConnectionTimeoutMinutes);
            context.application_settings.Update("EnableDeleteAgentExcessLogs", settings.EnableDeleteAgentExcessLogs);
            context.application_settings.Update("EnableDeleteOldLogs", settings.EnableDeleteOldLogs);
            context.application_settings.Update("MaximumLogAgeInDays", settings.MaximumLogAgeInDays);
            context.application_settings.Update("MaximumLogNumberPerAgent", settings.MaximumLogNumberPerAgent);
            context.application_settings.SetAgentLogReadBufferSizeInBytes(settings.LogReadBufferSizeInBytes);
            context.SaveChanges();
        }
        #endregion AgentSettings

        // security
        #region SecuritySettings

        public SecurityApplicationSettings GetSecuritySettings()
        {
            // No default here, so a missing IgnoreSSLCertificateErrors row throws, while
            // GetIgnoreSSLCertificateErrorsSetting returns false for the same row.
            return new SecurityApplicationSettings
            {
                IgnoreSslCertificateErrors    = GetBoolSetting("IgnoreSSLCertificateErrors"),
            };
        }
        #endregion SecuritySettings

        // web hook
        #region WebHookSettings

        public WebHookApplicationSettings GetWebHookSettings()
        {
            // The secret comes back decrypted, or as an empty string when nothing is stored.
            return new WebHookApplicationSettings
            {
                EnableWebHookReceiver = this.GetEnableWebHookReceiver(),
                WebHookReceiverSecretKey = this.GetWebHookReceiverSecretKey(),
            };
        }

        /// <summary>
        /// Both private setters only stage their change; the single SaveChanges below commits the
        /// enabled flag and the encrypted secret together.
        /// </summary>
        public void UpdateWebHookSettings(WebHookApplicationSettings webHookApplicationSettings)
        {
            this.SetEnableWebHookReceiver(webHookApplicationSettings.EnableWebHookReceiver);
            this.SetWebHookReceiverSecretKey(webHookApplicationSettings.WebHookReceiverSecretKey);

            context.SaveChanges();
        }

        #endregion WebHookSettings

        // update
        #region UpdateSettings

        public UpdateApplicationSettings GetUpdateSettings()
        {
            // Reads AutomaticallyCheckForUpdates with no default, so a missing or non-bool row
            // throws.
            return new UpdateApplicationSettings
            {
                AutomaticallyCheckForUpdates = GetBoolSetting("AutomaticallyCheckForUpdates"),
            };
        }

        /// <summary>
        /// Remind-me-after and skip-version are mutually exclusive: setting one clears the other to
        /// an empty string, which GetVersionSetting and GetDateSetting then read back as null.
        /// </summary>
        public void SetProductUpdateRemindMeAfter(DateTime remindMeAfter)
        {
            context.application_settings.Update("ProductUpdateRemindMeAfter", (DateTime?)remindMeAfter);
            context.application_settings.Update("ProductUpdateSkipVersion", string.Empty);
            context.SaveChanges();
        }

        /// <summary>
        /// Clears ProductUpdateRemindMeAfter to empty in the same save, so after this call the
        /// cache reports a skip version and no reminder date.
        /// </summary>
        public void SetProductUpdateSkipVersion(Version productUpdateVersion)
        {
            context.application_settings.Update("ProductUpdateSkipVersion", productUpdateVersion);
            context.application_settings.Update("ProductUpdateRemindMeAfter", string.Empty);
            context.SaveChanges();
        }

        /// <summary>
        /// Remember to use AdjustToUniversal bit flag in DateTime.TryParseExact.
        /// </summary>
        public ProductUpdateCache GetProductUpdateCache()
        {
            // Needs the factory given to the constructor. All nine rows are read through
            // GetStringSetting with no default, so each row must exist; an empty value yields null
            // for version and date fields.
            var productUpdateCache = productUpdateCacheFactory.Create();

            productUpdateCache.ProductUpdateCompanyName = GetStringSetting("ProductUpdateCompanyName");
            productUpdateCache.ProductUpdateName = GetStringSetting("ProductUpdateName");
            productUpdateCache.ProductUpdateVersion = GetVersionSetting("ProductUpdateVersion");
            productUpdateCache.ProductUpdateReleasedDate = GetDateSetting("ProductUpdateReleasedDate");
            productUpdateCache.ProductUpdateDownloadUrl = GetStringSetting("ProductUpdateDownloadUrl");
            productUpdateCache.ProductUpdateInformationUrl = GetStringSetting("ProductUpdateInformationUrl");
            productUpdateCache.ProductUpdateRemindMeAfter = GetDateSetting("ProductUpdateRemindMeAfter");
            productUpdateCache.ProductUpdateSkipVersion = GetVersionSetting("ProductUpdateSkipVersion");
            productUpdateCache.LastCheckedForUpdate = GetDateSetting("LastCheckedForUpdate");

            return productUpdateCache;
        }

        /// <summary>
        /// Writes the seven fields fetched from the update server but not
        /// ProductUpdateRemindMeAfter or ProductUpdateSkipVersion, so the user's reminder or skip
        /// choice survives a refresh of the cache; those two are owned by the two setters above.
        /// </summary>
        public void SetProductUpdateCache(ProductUpdateCache productUpdateCache)
        {
            context.application_settings.Update("ProductUpdateCompanyName", productUpdateCache.ProductUpdateCompanyName);
            context.application_settings.Update("ProductUpdateName", productUpdateCache.ProductUpdateName);
            context.application_settings.Update("ProductUpdateVersion", productUpdateCache.ProductUpdateVersion);
            context.application_settings.Update("ProductUpdateReleasedDate", productUpdateCache.ProductUpdateReleasedDate);
            context.application_settings.Update("ProductUpdateDownloadUrl", productUpdateCache.ProductUpdateDownloadUrl);
            context.application_settings.Update("ProductUpdateInformationUrl", productUpdateCache.ProductUpdateInformationUrl);
            context.application_settings.Update("LastCheckedForUpdate", productUpdateCache.LastCheckedForUpdate);

            context.SaveChanges();
        }

        public ApplicationUpdateServerSettings GetApplicationUpdateServerSettings()
        {
            // The Uri constructor throws when the stored URL is empty or not absolute. Channels
            // are split on commas without trimming, so "stable,beta" gives two entries but
            // "stable, beta" gives "stable" and " beta".
            return new ApplicationUpdateServerSettings
            {
                Url = new Uri(GetStringSetting("ApplicationUpdateServerUrl")),
                ProductUpdateReleaseChannels = GetStringSetting("ProductUpdateReleaseChannels").Split(','),
                IgnoreSslCertificateErrors  = GetBoolSetting("IgnoreSSLCertificateErrors"),
            };
        }
        #endregion UpdateSettings

        // email
        #region UserRegistrationSettings

        public UserRegistrationApplicationSettings GetUserRegistrationSettings(bool getEmailServerSettings = false)
        {
            // Assigned in one of the two branches below; the registration fields after the if-else
            // are then filled in on either path.
            UserRegistrationApplicationSettings ret;

            string emailServerTypeName = GetStringSetting("EmailServerTypeName");
            // For the built-in type the server settings always come from the built-in defaults,
            // mapped with AutoMapper, so this path needs the mapper given to the constructor; the
            // sender address and name are fixed values, not stored rows.
            if (emailServerTypeName == "ObnoLor")
            {
                EmailServerSettings obnoLorEmailSettings = EmailServerSettings.CreateBuiltInEmailServerSettings();
                ret = mappingEngine.Map<EmailServerSettings, UserRegistrationApplicationSettings>(obnoLorEmailSettings);
                ret.EmailSenderAddress = "noreply@notifications.example";
                ret.EmailSenderName = "AlsaNix ObnoLor CMon";
            }
            else
            {
                ret = new UserRegistrationApplicationSettings
                {
                    EmailServerTypeName = emailServerTypeName,
                    EmailSenderAddress = GetStringSetting("UserRegistrationNotificationSenderEmailAddress"),
                    EmailSenderName = GetStringSetting("UserRegistrationNotificationSenderName"),
                };

                // Server details, including the stored password, are read only when the caller
                // asks, so by default the result carries no credentials.
                if (getEmailServerSettings)
                {
                    ret.EmailServerAddress = GetStringSetting("EmailServerAddress");
                    ret.EmailServerPassword = GetStringSetting("EmailServerPassword");
                    ret.EmailServerPort = GetIntSetting("EmailServerPort");
                    ret.EmailServerRequiresAuthentication = GetBoolSetting("EmailServerRequiresAuthentication");
                    ret.EmailServerRetryCount = GetIntSetting("EmailServerRetryCount");
                    ret.EmailServerTimeoutIntervalInSeconds = GetIntSetting("EmailServerTimeoutIntervalInSeconds");
                    ret.EmailServerUserName = GetStringSetting("EmailServerUserName");
                    ret.EmailServerUseSsl = GetBoolSetting("EmailServerUseSsl");
                }
            }

            // Read on both paths; none of these three has a default, so a missing
            // AllowUserRegistration, subject or body row throws.
            ret.AllowUserRegistration = GetBoolSetting("AllowUserRegistration");
            ret.UserRegistrationNotificationSubject = GetStringSetting("UserRegistrationNotificationSubject");
            ret.UserRegistrationNotificationBody = GetStringSetting("UserRegistrationNotificationBody");

            return ret;
        }

        public void UpdateUserRegistrationSettings(
            UserRegistrationApplicationSettings settings, bool updateEmailServerSettings = false)
        {
            // UpdateEmailServerSettings calls SaveChanges itself, so when this flag is set the
            // email server changes are committed before the registration fields below, in a
            // separate save.
            if (updateEmailServerSettings)
            {
                UpdateEmailServerSettings(settings);
            }

            // Sender address and name go to the UserRegistrationNotification rows, which
            // GetUserRegistrationSettings reads for non-built-in types; they are separate from the
            // EmailSender rows used for notifications.
            context.application_settings.Update("AllowUserRegistration", settings.AllowUserRegistration);
            context.application_settings.Update("UserRegistrationNotificationSenderEmailAddress", settings.EmailSenderAddress);
            context.application_settings.Update("UserRegistrationNotificationSenderName", settings.EmailSenderName);
            context.application_settings.Update("UserRegistrationNotificationSubject", settings.UserRegistrationNotificationSubject);
            context.application_settings.Update("UserRegistrationNotificationBody", settings.UserRegistrationNotificationBody);

            context.SaveChanges();
        }
        #endregion UserRegistrationSettings

        // email
        #region NotificationSettings

        public EmailServerSettings GetNotificationSettings(bool includePassword = false)
        {
            // Starts from the built-in defaults, so for the built-in type only the sender address
            // and name need setting before the early return.
            var settings = EmailServerSettings.CreateBuiltInEmailServerSettings();

            string emailServerTypeName = GetStringSetting("EmailServerTypeName");
            // Returns before any stored server field is read, so rows kept for a custom server are
            // ignored while the built-in type is selected.
            if (emailServerTypeName == "ObnoLor")
            {
                settings.EmailSenderAddress = "noreply@notifications.example";
                settings.EmailSenderName = "ObnoLor Alerts";
                return settings;
            }

            settings.EmailSenderAddress = GetStringSetting("EmailSenderAddress");
            settings.EmailSenderName = GetStringSetting("EmailSenderName");
            settings.EmailServerAddress = GetStringSetting("EmailServerAddress");
            // The password is left null unless requested, keeping it out of results that callers
            // only display.
            settings.EmailServerPassword = includePassword ? GetStringSetting("EmailServerPassword") : null;
            settings.EmailServerPort = GetIntSetting("EmailServerPort");
            settings.EmailServerRequiresAuthentication = GetBoolSetting("EmailServerRequiresAuthentication");
            settings.EmailServerRetryCount = GetIntSetting("EmailServerRetryCount");
            settings.EmailServerTimeoutIntervalInSeconds = GetIntSetting("EmailServerTimeoutIntervalInSeconds");
            settings.EmailServerTypeName = emailServerTypeName;
            settings.EmailServerUserName = GetStringSetting("EmailServerUserName");
            settings.EmailServerUseSsl = GetBoolSetting("EmailServerUseSsl");

            return settings;
        }

        public void UpdateEmailServerSettings(EmailServerSettings settings)
        {
            // Rejects a type name not listed in email_server_types before anything is staged;
            // SingleOrDefault also throws when more than one type row has that name.
            if (context.email_server_types.SingleOrDefault(x => x.Name == settings.EmailServerTypeName) == null)
                throw new Exception("Failed to find email server type with name: " + settings.EmailServerTypeName);

            // Only the custom type keeps caller-supplied address, sender and credentials; any
            // other known type resets them to the built-in sender and blank server fields.
            if (settings.EmailServerTypeName == "Custom")
            {
                context.application_settings.Update("EmailSenderAddress", settings.EmailSenderAddress);
                context.application_settings.Update("EmailServerAddress", settings.EmailServerAddress);
                context.application_settings.Update("EmailSenderName", settings.EmailSenderName);
                context.application_settings.Update("EmailServerUserName", settings.EmailServerUserName);

                // This writes back into the caller's object: with authentication off the password
                // becomes empty and is stored, wiping any saved one.
                if (!settings.EmailServerRequiresAuthentication)
                    settings.EmailServerPassword = string.Empty;

                // With authentication on, a null password leaves the stored one unchanged, so a
                // form can omit it; an empty string would be stored.
                if (settings.EmailServerPassword != null)
                    context.application_settings.Update("EmailServerPassword", settings.EmailServerPassword);
            }
            else
            {
                context.application_settings.Update("EmailServerAddress", string.Empty);
                context.application_settings.Update("EmailSenderName", "ObnoLor Alerts");
                context.application_settings.Update("EmailSenderAddress", "noreply@notifications.example");
                context.application_settings.Update("EmailServerUserName", string.Empty);
                context.application_settings.Update("EmailServerPassword", string.Empty);
            }

            // Port, authentication flag, retry count, timeout, type name and SSL flag are stored
            // on both paths, so switching to the built-in type still records these values.
            context.application_settings.Update("EmailServerPort", settings.EmailServerPort);
            context.application_settings.Update("EmailServerRequiresAuthentication", settings.EmailServerRequiresAuthentication);
            context.application_settings.Update("EmailServerRetryCount", settings.EmailServerRetryCount);
            context.application_settings.Update("EmailServerTimeoutIntervalInSeconds", settings.EmailServerTimeoutIntervalInSeconds);
            context.application_settings.Update("EmailServerTypeName", settings.EmailServerTypeName);
            context.application_settings.Update("EmailServerUseSsl", settings.EmailServerUseSsl);

            context.SaveChanges();
        }
        #endregion NotificationSettings

        public bool GetEnableWebHookReceiver()
        {
            // Defaults to false when the row is missing or not a valid bool.
            return GetBoolSetting("EnableWebHookReceiver", false);
        }

        public string GetWebHookReceiverSecretKey()
        {
            // The empty default stops a missing row from throwing; missing and empty both return
            // an empty string without calling Decrypt.
            string encryptedWebHookReceiverSecretKey = GetStringSetting("WebHookReceiverSecretKey", string.Empty);
            if (string.IsNullOrEmpty(encryptedWebHookReceiverSecretKey))
                return string.Empty;

            return EncryptionUtility.Decrypt(encryptedWebHookReceiverSecretKey);
        }

        /// <summary>
        /// Adds the row only when no setting of that name exists, so an existing value is never
        /// overwritten. Nothing is saved here; the caller must call SaveChanges.
        /// </summary>
        public void Insert(string settingName, string settingValue)
        {
            if (!context.application_settings.Any(a => a.SettingName.Equals(settingName, StringComparison.InvariantCultureIgnoreCase)))
            {
                var applicationSetting = new application_settings { SettingName = settingName, SettingValue = settingValue };
                context.application_settings.Add(applicationSetting);
            }
        }

        public void Delete(string settingName)
        {
            // Removing a name that has no row does nothing. As with Insert, the removal is only
            // staged until SaveChanges.
            var applicationSetting = context.application_settings.SingleOrDefault(a => a.SettingName.Equals(settingName, StringComparison.InvariantCultureIgnoreCase));
            if (applicationSetting != null)
            {
                context.application_settings.Remove(applicationSetting);
            }
        }

        /// <summary>
        /// Reads twenty settings, none with a default, so any missing or unparseable row throws.
        /// The password is returned as stored.
        /// </summary>
        public ApplicationSettings Get()
        {
            var settings = new ApplicationSettings();

            settings.EnableDeleteOldLogs = GetBoolSetting("EnableDeleteOldLogs");
            settings.EnableDeleteAgentExcessLogs = GetBoolSetting("EnableDeleteAgentExcessLogs");
            settings.EnableAutoRefresh = GetBoolSetting("EnableAutoRefresh");
            settings.MaximumLogAgeInDays = GetIntSetting("MaximumLogAgeInDays");
            settings.MaximumLogNumberPerAgent = GetIntSetting("MaximumLogNumberPerAgent");
            settings.AutoRefreshIntervalMinutes = GetIntSetting("AutoRefreshIntervalMinutes");
            settings.AgentConnectionStatusCheckTimeIntervalMinutes = GetIntSetting("AgentConnectionStatusCheckTimeIntervalMinutes");
            settings.AgentConnectionTimeoutMinutes = GetIntSetting("AgentConnectionTimeoutMinutes");
            settings.EmailServerTypeName = GetStringSetting("EmailServerTypeName");
            settings.EmailSenderName = GetStringSetting("EmailSenderName");
            settings.EmailSenderAddress = GetStringSetting("EmailSenderAddress");
            settings.EmailServerAddress = GetStringSetting("EmailServerAddress");
            settings.EmailServerPort = GetIntSetting("EmailServerPort");
            settings.EmailServerUseSsl = GetBoolSetting("EmailServerUseSsl");
            settings.EmailServerRequiresAuthentication = GetBoolSetting("EmailServerRequiresAuthentication");
            settings.EmailServerUserName = GetStringSetting("EmailServerUserName");
            settings.EmailServerPassword = GetStringSetting("EmailServerPassword");
            settings.EmailServerRetryCount = GetIntSetting("EmailServerRetryCount");
            settings.EmailServerTimeoutIntervalInSeconds = GetIntSetting("EmailServerTimeoutIntervalInSeconds");
            settings.HubConnectionUrl = GetStringSetting("HubConnectionUrl");

            return settings;
        }

        public void Update(ApplicationSettings updatedSettings)
        {
            // Reads the current values first; if any required row is missing this throws before
            // anything is written.
            ApplicationSettings currentSettings = Get();

            // Only update the settings if something has actually changed, and only those rows that contain settings
            // that have changed should be updated. This is to avoid unnecessary overwrite of other preference fields.
            if (!currentSettings.Equals(updatedSettings))
            {
                // Bools are written lowercased, so true becomes "true"; bool.TryParse in
                // GetBoolSetting reads this form back.
                InsertOrUpdateSetting("EnableDeleteOldLogs", updatedSettings.EnableDeleteOldLogs.ToString().ToLower());
                InsertOrUpdateSetting("EnableDeleteAgentExcessLogs", updatedSettings.EnableDeleteAgentExcessLogs.ToString().ToLower());
                InsertOrUpdateSetting("EnableAutoRefresh", updatedSettings.EnableAutoRefresh.ToString().ToLower());
                // Numbers use the invariant culture, so a value such as 1000 is stored as "1000"
                // with no group separator.
                InsertOrUpdateSetting("MaximumLogAgeInDays", updatedSettings.MaximumLogAgeInDays.ToString(CultureInfo.InvariantCulture));
                InsertOrUpdateSetting("MaximumLogNumberPerAgent", updatedSettings.MaximumLogNumberPerAgent.ToString(CultureInfo.InvariantCulture));
                InsertOrUpdateSetting("AutoRefreshIntervalMinutes", updatedSettings.AutoRefreshIntervalMinutes.ToString(CultureInfo.InvariantCulture));
                InsertOrUpdateSetting("AgentConnectionStatusCheckTimeIntervalMinutes", updatedSettings.AgentConnectionStatusCheckTimeIntervalMinutes.ToString(CultureInfo.InvariantCulture));
                InsertOrUpdateSetting("AgentConnectionTimeoutMinutes", updatedSettings.AgentConnectionTimeoutMinutes.ToString(CultureInfo.InvariantCulture));
                InsertOrUpdateSetting("EmailServerTypeName", updatedSettings.EmailServerTypeName.ToString(CultureInfo.InvariantCulture));
                // Null strings are stored as empty, so GetStringSetting later returns "" rather
                // than throwing for a missing row.
                InsertOrUpdateSetting("EmailSenderName", updatedSettings.EmailSenderName ?? string.Empty);
                InsertOrUpdateSetting("EmailSenderAddress", updatedSettings.EmailSenderAddress ?? string.Empty);
                InsertOrUpdateSetting("EmailServerAddress", updatedSettings.EmailServerAddress ?? string.Empty);
                InsertOrUpdateSetting("EmailServerPort", updatedSettings.EmailServerPort.ToString(CultureInfo.InvariantCulture));
                InsertOrUpdateSetting("EmailServerUseSsl", updatedSettings.EmailServerUseSsl.ToString().ToLower());
                InsertOrUpdateSetting("EmailServerRequiresAuthentication", updatedSettings.EmailServerRequiresAuthentication.ToString().ToLower());
                InsertOrUpdateSetting("EmailServerUserName", updatedSettings.EmailServerUserName ?? string.Empty);

                // An empty or null password leaves the stored value untouched, so a form that
                // omits the password does not wipe it; only a non-empty value is written, in the
                // same form that UpdateEmailServerSettings stores and the readers return.
                if (!string.IsNullOrEmpty(updatedSettings.EmailServerPassword))
                {
                    InsertOrUpdateSetting("EmailServerPassword", updatedSettings.EmailServerPassword);
                }

                InsertOrUpdateSetting("EmailServerRetryCount", updatedSettings.EmailServerRetryCount.ToString(CultureInfo.InvariantCulture));
                InsertOrUpdateSetting("EmailServerTimeoutIntervalInSeconds", updatedSettings.EmailServerTimeoutIntervalInSeconds.ToString(CultureInfo.InvariantCulture));
                // Unlike the email strings, HubConnectionUrl is passed through without a null
                // check.
                InsertOrUpdateSetting("HubConnectionUrl", updatedSettings.HubConnectionUrl);

                // All staged rows, including any inserted for names that had no row, are committed
                // in this one save.
                context.SaveChanges();
            }
        }

        public DateTime GetOldestAcceptableLogDate()
        {
            // MinValue is returned when old log deletion is off, so no log date is older than the
            // cutoff.
            var oldestAcceptableLogDate = DateTime.MinValue;

            // GetAgentSettings reads every agent row, so a missing row there throws even though
            // only two values are used here.
            AgentApplicationSettings settings = GetAgentSettings();
            if (settings.EnableDeleteOldLogs)
            {
                // Example: with MaximumLogAgeInDays set to 30, the cutoff is the current UTC time
                // minus 30 days; a negative setting would move the cutoff into the future.
                oldestAcceptableLogDate = DateTime.UtcNow.AddDays(-settings.MaximumLogAgeInDays);
            }

            return oldestAcceptableLogDate;
        }

        public void SetManagementServerUrl(string managementServerUrl)
        {
            // Staged and saved right away; the value is not checked, so GetManagementServerUrl may
            // later throw when it builds the Uri.
            context.application_settings.Update("ManagementServerUrl", managementServerUrl);

            context.SaveChanges();
        }

        public Uri GetManagementServerUrl()
        {
            // Throws from the Uri constructor when the stored value is empty or not an absolute
            // URI.
            return new Uri(GetStringSetting("ManagementServerUrl"));
        }

        /// <summary>
        /// Has no default: a missing row, or a value such as "" or "12.5" that int.TryParse
        /// rejects, raises the WCF validation fault naming the setting. SingleOrDefault also throws
        /// when two rows share the name.
        /// </summary>
        private int GetIntSetting(string settingName)
        {
            application_settings applicationSetting = context.application_settings.SingleOrDefault(a => a.SettingName == settingName);
            int value;
            if (applicationSetting != null && int.TryParse(applicationSetting.SettingValue, out value))
            {
                return value;
            }

            throw new FaultException<Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault>(
                new Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault
                {
                    Details =
                    {
                        new Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationDetail(
                            string.Format(LocalizedText.ApplicationSettingValueInvalid, settingName),
                            "ApplicationSetting",
                            "ApplicationSettingValueInvalid"
                        )
                    }
                });
        }

        /// <summary>
        /// The default covers both a missing row and a value bool.TryParse rejects; "True", "true"
        /// and "TRUE" all parse. With no default, the same validation fault as GetIntSetting is
        /// thrown.
        /// </summary>
        private bool GetBoolSetting(string settingName, bool? defaultValue = null)
        {
            application_settings applicationSetting = context.application_settings.SingleOrDefault(a => a.SettingName == settingName);
            bool value;
            if (applicationSetting != null && bool.TryParse(applicationSetting.SettingValue, out value))
            {
                return value;
            }

            // try to use the provided default value
            if (defaultValue != null)
            {
                return defaultValue.Value;
            }

            throw new FaultException<Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault>(
                new Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault
                {
                    Details =
                    {
                        new Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationDetail(
                            string.Format(LocalizedText.ApplicationSettingValueInvalid, settingName),
                            "ApplicationSetting",
                            "ApplicationSettingValueInvalid"
                        )
                    }
                });
        }

        /// <returns>null if it does not exist</returns>
        private Version GetVersionSetting(string settingName)
        {
            // A missing row still throws inside GetStringSetting; only an empty stored value gives
            // null.
            string settingValue = GetStringSetting(settingName);

            if (string.IsNullOrEmpty(settingValue))
                return null;

            // A non-empty value that is not a valid version string makes the Version constructor
            // throw.
            return new Version(settingValue);
        }

        /// <returns>null if it does not exist</returns>
        private DateTime? GetDateSetting(string settingName)
        {
            string settingValue = GetStringSetting(settingName);

            if (string.IsNullOrEmpty(settingValue))
                return null;

            // The "o" round-trip format is required. AssumeUniversal treats a value without an
            // offset as UTC, and AdjustToUniversal converts one with an offset, so a +02:00 value
            // comes back two hours earlier with kind Utc.
            return DateTime.ParseExact(
                settingValue,
                "o",
                CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        }

        /// <param name="defaultValue">If provided returned instead of throwing an exception</param>
        private string GetStringSetting(string settingName, string defaultValue = null)
        {
            // The default applies only when the row is absent; a row holding an empty string
            // returns that empty string.
            application_settings applicationSetting = context.application_settings.SingleOrDefault(a => a.SettingName == settingName);
            if (applicationSetting != null)
            {
                return applicationSetting.SettingValue;
            }

            if (defaultValue != null)
                return defaultValue;

            throw new FaultException<Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault>(
                new Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault
                {
                    Details =
                    {
                        new Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationDetail(
                            string.Format(LocalizedText.ApplicationSettingValueInvalid, settingName),
                            "ApplicationSetting",
                            "ApplicationSettingValueInvalid"
                        )
                    }
                });
        }

        /// <summary>
        /// Stages either a new row or a changed value on the tracked entity; nothing is saved here,
        /// and Update calls SaveChanges once after all rows.
        /// </summary>
        private void InsertOrUpdateSetting(string settingName, string settingValue)
        {
            application_settings applicationSetting = context.application_settings.SingleOrDefault(a => a.SettingName == settingName);
            if (applicationSetting == null)
            {
                applicationSetting = new application_settings { SettingName = settingName, SettingValue = settingValue };
                context.application_settings.Add(applicationSetting);
            }
            else
            {
                applicationSetting.SettingValue = settingValue;
            }
        }

        private void SetWebHookReceiverSecretKey(string webHookReceiverSecretKey)
        {
            // The secret is encrypted before it is staged, and GetWebHookReceiverSecretKey
            // decrypts it on read. Saving is left to UpdateWebHookSettings.
            string encryptedWebHookReceiverSecretKey = EncryptionUtility.Encrypt(webHookReceiverSecretKey);
            context.application_settings.Update("WebHookReceiverSecretKey", encryptedWebHookReceiverSecretKey);
        }

        private void SetEnableWebHookReceiver(bool enableWebHookReceiver)
        {
            // Only staged; UpdateWebHookSettings saves it together with the secret.
            context.application_settings.Update("EnableWebHookReceiver", enableWebHookReceiver);
        }
    }
}
