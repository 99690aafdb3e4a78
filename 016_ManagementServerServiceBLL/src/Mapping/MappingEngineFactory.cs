/*
 * Builds the application's mapping engine by registering the seven mapping profiles on
 * AutoMapper's static Mapper, then wrapping that static engine in MappingEngine. Since the
 * configuration is global, each call reinitializes the same mapper and every returned wrapper
 * shares it.
 */
using AutoMapper;
using ManagementServer.Service.BLL.Mapping.Profiles;

namespace ManagementServer.Service.BLL.Mapping
{
    public static class MappingEngineFactory
    {
        public static IMappingEngine Create()
        {
            Mapper.Initialize(configuration =>
            {
                configuration.AddProfile<BackupStatusProfile>();
                configuration.AddProfile<EmailSettingProfile>();
                configuration.AddProfile<GeneralConfigurationProfile>();
                configuration.AddProfile<DashboardConfigurationProfile>();
                configuration.AddProfile<AgentDeviceProfile>();
                configuration.AddProfile<ActionProfile>();
                configuration.AddProfile<NotificationProfile>();
            });
            // Mapper.Engine is read after Initialize, so the wrapper uses the profiles registered
            // above.
            return new MappingEngine(Mapper.Engine);
        }
    }
}
