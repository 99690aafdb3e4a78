/*
 * Registers the job settings types with the OData model builder as seven families of complex
 * types, each an abstract base plus concrete subtypes tied to it with DerivesFrom. All members of
 * one family share a namespace string: Settings, RunAs, Filters, Email, EmailServer,
 * EmailServerAuthentication or Retention. Declaring the inheritance lets a property typed as a
 * base carry any of its subtypes, with the concrete type identified by its qualified name, for
 * example Retention.RetentionWithDays. No entity sets are created here, so these types appear only
 * as values inside other types.
 */
using Microsoft.AspNet.OData.Builder;
using Microsoft.AspNetCore.Mvc;
using ManagementServer.Web.Common.Models.Jobs.Settings;
using ManagementServer.Web.Common.Models.Jobs;

namespace ManagementServer.Web.ModelConfigurations
{
    public class SettingsConfiguration : IModelConfiguration
    {
        public void Apply(ODataModelBuilder builder, ApiVersion apiVersion, string routePrefix)
        {
            // Assigning Namespace overrides the CLR namespace in the type's OData name, so this
            // base is published as Settings.Settings.
            var settingsComplexType = builder.ComplexType<Settings>();

            settingsComplexType.Namespace = "Settings";
            // Abstract means no value can be of this exact type; a payload must name a subtype
            // such as BackupSettings or RestoreSettings.
            settingsComplexType.Abstract();

            var backupSettingsComplexType = builder.ComplexType<BackupSettings>();
            backupSettingsComplexType.Namespace = "Settings";
            // DerivesFrom makes BackupSettings inherit the base's properties in the model instead
            // of declaring them again.
            backupSettingsComplexType.DerivesFrom<Settings>();

            var restoreSettingsComplexType = builder.ComplexType<RestoreSettings>();
            restoreSettingsComplexType.Namespace = "Settings";
            restoreSettingsComplexType.DerivesFrom<Settings>();

            // The RunAs family repeats the pattern, with RunAsLoggedInUser and RunAsUser as the
            // concrete forms registered here.
            var runAsComplexType = builder.ComplexType<RunAs>();

            runAsComplexType.Namespace = "RunAs";
            runAsComplexType.Abstract();

            var runAsLoggedInUserComplexType = builder.ComplexType<RunAsLoggedInUser>();
            runAsLoggedInUserComplexType.Namespace = "RunAs";
            runAsLoggedInUserComplexType.DerivesFrom<RunAs>();

            var runAsUser = builder.ComplexType<RunAsUser>();
            runAsUser.Namespace = "RunAs";
            runAsUser.DerivesFrom<RunAs>();

            // Filters and NoFilters are written with a qualified name starting at Common, which
            // resolves inside the enclosing ManagementServer.Web namespace; both derive from
            // BaseFilters.
            var baseFiltersComplexType = builder.ComplexType<BaseFilters>();

            baseFiltersComplexType.Namespace = "Filters";
            baseFiltersComplexType.Abstract();

            var filtersComplexType = builder.ComplexType<Common.Models.Jobs.Settings.Filters>();
            filtersComplexType.Namespace = "Filters";
            filtersComplexType.DerivesFrom<BaseFilters>();

            var noFiltersComplexType = builder.ComplexType<Common.Models.Jobs.Settings.NoFilters>();
            noFiltersComplexType.Namespace = "Filters";
            noFiltersComplexType.DerivesFrom<BaseFilters>();

            // The Email family pairs SendEmailNotifications with NoEmailNotifications as the two
            // subtypes of BaseEmailSettings.
            var baseEmailSettingsComplexType = builder.ComplexType<BaseEmailSettings>();

            baseEmailSettingsComplexType.Namespace = "Email";
            baseEmailSettingsComplexType.Abstract();

            var sendEmailNotificationsComplexType = builder.ComplexType<SendEmailNotifications>();
            sendEmailNotificationsComplexType.Namespace = "Email";
            sendEmailNotificationsComplexType.DerivesFrom<BaseEmailSettings>();

            var noEmailNotificationsComplexType = builder.ComplexType<NoEmailNotifications>();
            noEmailNotificationsComplexType.Namespace = "Email";
            noEmailNotificationsComplexType.DerivesFrom<BaseEmailSettings>();

            // EmailServer gets its own namespace instead of sharing Email, so its subtypes are
            // named EmailServer.ObnoLorEmailServer and EmailServer.CustomEmailServer.
            var emailServerComplexType = builder.ComplexType<Common.Models.Jobs.Settings.EmailServer>();

            emailServerComplexType.Namespace = "EmailServer";
            emailServerComplexType.Abstract();

            var obnoLorEmailServerComplexType = builder.ComplexType<ObnoLorEmailServer>();
            obnoLorEmailServerComplexType.Namespace = "EmailServer";
            obnoLorEmailServerComplexType.DerivesFrom<Common.Models.Jobs.Settings.EmailServer>();

            var customEmailServerComplexType = builder.ComplexType<Common.Models.Jobs.Settings.CustomEmailServer>();
            customEmailServerComplexType.Namespace = "EmailServer";
            customEmailServerComplexType.DerivesFrom<Common.Models.Jobs.Settings.EmailServer>();

            // Authentication and NoAuthentication are published under their own namespace, for
            // example EmailServerAuthentication.NoAuthentication.
            var emailServerAuthenticationComplexType = builder.ComplexType<Common.Models.Jobs.Settings.EmailServerAuthentication>();

            emailServerAuthenticationComplexType.Namespace = "EmailServerAuthentication";
            emailServerAuthenticationComplexType.Abstract();

            var authenticationComplexType = builder.ComplexType<Common.Models.Jobs.Settings.Authentication>();
            authenticationComplexType.Namespace = "EmailServerAuthentication";
            authenticationComplexType.DerivesFrom<Common.Models.Jobs.Settings.EmailServerAuthentication>();

            var noAuthenticationComplexType = builder.ComplexType<Common.Models.Jobs.Settings.NoAuthentication>();
            noAuthenticationComplexType.Namespace = "EmailServerAuthentication";
            noAuthenticationComplexType.DerivesFrom<Common.Models.Jobs.Settings.EmailServerAuthentication>();

            // Retention has four subtypes, InfiniteRetention and the day, month and year variants,
            // each accepted wherever a Retention value is expected.
            var retentionComplexType = builder.ComplexType<Common.Models.Jobs.Settings.Retention>();

            retentionComplexType.Namespace = "Retention";
            retentionComplexType.Abstract();

            var infiniteRetentionComplexType = builder.ComplexType<Common.Models.Jobs.Settings.InfiniteRetention>();
            infiniteRetentionComplexType.Namespace = "Retention";
            infiniteRetentionComplexType.DerivesFrom<Common.Models.Jobs.Settings.Retention>();

            var retentionWithDaysComplexType = builder.ComplexType<Common.Models.Jobs.Settings.RetentionWithDays>();
            retentionWithDaysComplexType.Namespace = "Retention";
            retentionWithDaysComplexType.DerivesFrom<Common.Models.Jobs.Settings.Retention>();

            var retentionWithMonthsComplexType = builder.ComplexType<Common.Models.Jobs.Settings.RetentionWithMonths>();
            retentionWithMonthsComplexType.Namespace = "Retention";
            retentionWithMonthsComplexType.DerivesFrom<Common.Models.Jobs.Settings.Retention>();

            var retentionWithYearsComplexType = builder.ComplexType<Common.Models.Jobs.Settings.RetentionWithYears>();
            retentionWithYearsComplexType.Namespace = "Retention";
            retentionWithYearsComplexType.DerivesFrom<Common.Models.Jobs.Settings.Retention>();
        }
    }
}
