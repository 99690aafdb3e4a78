/*
 * Builds the application's object mapper. It merges the business-layer profiles from
 * MapperFactory.GetProfiles, which receives the license service and date-time provider, with any
 * caller-supplied profiles. It then registers the web layer's fixed profile set plus those extras
 * in a single AutoMapper configuration. The AutoMapper-created mapper is wrapped in the service
 * layer's Mapper type.
 */
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Mapping;
using ManagementServer.Service.BLL.Services;
using ManagementServer.Web.Common.Mapping.Profiles;
using System.Collections.Generic;
using IMapper = ManagementServer.Service.BLL.Mapping.IMapper;
using Mapper = ManagementServer.Service.BLL.Mapping.Mapper;

namespace ManagementServer.Web.Common.Mapping
{
	public class AutoMapperConfig
	{
        public static IMapper ConfigureProfiles(LicenseService licenseService, IDateTimeProvider dateTimeProvider, List<Profile> additionalProfiles = null)
        {
            // A null list is replaced so the business profiles have somewhere to go. A list passed
            // by the caller is modified in place and grows on every call with the same list.
            if (additionalProfiles == null)
            {
                additionalProfiles = new List<Profile>();
            }
            additionalProfiles.AddRange(MapperFactory.GetProfiles(licenseService, dateTimeProvider));

            // Because of the using aliases above, Mapper and the returned IMapper are the service
            // layer's types, not AutoMapper's.
            var mapper = new Mapper(new MapperConfiguration(config =>
            {
                # region ADD MAPPING PROFILES HERE

                config.AddProfile(new AgentProfile());
                config.AddProfile(new AgentGroupProfile());
                config.AddProfile(new AgentNoteProfile());
                config.AddProfile(new DeviceProfile());
                config.AddProfile(new GroupProfile());
                config.AddProfile(new GroupNoteProfile());
                config.AddProfile(new JobProfile());
                config.AddProfile(new JobStatusProfile());
                config.AddProfile(new NotificationProfile());
                config.AddProfile(new NotificationIntervalTypeProfile());
                config.AddProfile(new DayOfTheMonthProfile());
                config.AddProfile(new DayOfTheWeekProfile());
                config.AddProfile(new TriggerProfile());
                config.AddProfile(new EmailServerTypeProfile());
                config.AddProfile(new RoleProfile());
                config.AddProfile(new CloudStorageAccountProfile());
                config.AddProfile(new StorageServerProfile());
                config.AddProfile(new UserProfile());
                if (additionalProfiles != null)
                {
                    // Extras are added after the built-in profiles, with the caller's profiles
                    // first and then the MapperFactory ones.
                    foreach(var additionalProfile in additionalProfiles)
                    {
                        config.AddProfile(additionalProfile);
                    }
                }

                #endregion
            }).CreateMapper());

            return mapper;
        }
	}
}
