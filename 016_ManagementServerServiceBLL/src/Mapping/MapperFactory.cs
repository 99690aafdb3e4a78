/*
 * Builds the application's mapper: a fixed set of profiles, plus any extra ones from the caller,
 * goes into one AutoMapper configuration whose service constructor hands the license service and
 * clock to the cloud storage account resolver and after-map action. The parameterless Create
 * supplies its own clock and license service, while the other overload lets callers pass in theirs
 * and add profiles.
 */
using System.Collections.Generic;
using ManagementServer.Service.BLL.Mapping.Profiles;
using ManagementServer.Service.BLL.Services;

namespace ManagementServer.Service.BLL.Mapping
{
    public static class MapperFactory
    {
        /// <summary>
        /// Each call makes a new clock and license service, so mappers from separate calls share no
        /// state through them.
        /// </summary>
        public static IMapper Create()
        {
            var dateTimeProvider = new DateTimeProvider();
            var licenseService = new LicenseService(dateTimeProvider);
            return Create(licenseService, dateTimeProvider);
        }

        /// <summary>
        /// Returns new instances of the eleven built-in profiles on every call.
        /// </summary>
        public static AutoMapper.Profile[] GetProfiles(LicenseService licenseService, IDateTimeProvider dateTimeProvider)
        {
            return new AutoMapper.Profile[] {
                new ActionProfile(),
                new AgentDeviceProfile(),
                new AgentProfile(),
                new BackupStatusProfile(),
                new CloudStorageAccountProfile(),
                new DashboardConfigurationProfile(),
                new GeneralConfigurationProfile(),
                new NotificationProfile(),
                new UserRegistrationApplicationSettingsProfile(),
                new ProductUpdateProfile(),
                new JobLogProfile()
            };
        }

        public static IMapper Create(LicenseService licenseService, IDateTimeProvider dateTimeProvider, AutoMapper.Profile[] additionalProfiles = null)
        {
            var profiles = new List<AutoMapper.Profile>(GetProfiles(licenseService, dateTimeProvider));

            // A null array means no extra profiles; any extra ones come after the built-in set.
            if (additionalProfiles != null)
            {
                profiles.AddRange(additionalProfiles);
            }

            // Types other than the two named in the service constructor below are created by
            // Activator, which needs a public parameterless constructor.
            var configMapper = new AutoMapper.MapperConfiguration(configuration =>
            {
                foreach (var p in profiles)
                {
                    configuration.AddProfile(p);
                }

                // The cloud storage account profile's resolver and after-map action take the
                // license service and the clock given here.
                configuration.ConstructServicesUsing(type =>
                    type == typeof(Resolvers.BackupClientLicenseExpirationDateResolver) ? new Resolvers.BackupClientLicenseExpirationDateResolver(licenseService)
                    : type == typeof(Actions.SetCloudStorageAccountComputedValuesAction) ? new Actions.SetCloudStorageAccountComputedValuesAction(licenseService, new Helpers.CloudStorageAccountValueCalculator(dateTimeProvider))
                    : System.Activator.CreateInstance(type));
            });

            return new Mapper(configMapper.CreateMapper());
        }
    }
}
