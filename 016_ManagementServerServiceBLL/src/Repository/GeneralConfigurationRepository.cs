/*
 * Loads and saves one user's general configuration. Part of it is stored in a per-user
 * `general_configurations` row, and the agent-related values live in shared application settings.
 * `Get` maps the user's row, or starts from an empty object, then overwrites the four agent fields
 * from those settings. `InsertOrUpdate` saves the row first and then writes the same four fields
 * back to the application settings, turning a zero count into a disabled setting.
 */
namespace ManagementServer.Service.BLL.Repository
{
  using System;
  using System.Linq;

  using AutoMapper;

  using LinqHelper;

  using ManagementServer.Database.Model;
  using ManagementServer.Service.BLL.Mapping.Injections;

  using Omu.ValueInjecter;

  public class GeneralConfigurationRepository
  {
    private readonly ManagementServerDatabase context;
    private readonly IMapper mappingEngine;
    private readonly UserRepository userRepository;
    private readonly ApplicationSettingsRepository applicationSettingsRepository;

    public GeneralConfigurationRepository(ManagementServerDatabase context, AutoMapper.IMapper mappingEngine, UserRepository userRepository, ApplicationSettingsRepository applicationSettingsRepository)
    {
      this.context = context;
      this.mappingEngine = mappingEngine;
      this.userRepository = userRepository;
      this.applicationSettingsRepository = applicationSettingsRepository;
    }

    /// <summary>
    /// The user is looked up by name to find the configuration row by UserId.
    /// </summary>
    public GeneralConfiguration Get(string userName)
    {
      var authenticatedUser = this.userRepository.Get(userName);
      var generalConfigurationEntity = this.context.general_configurations.SingleOrDefault(x => x.UserId == authenticatedUser.UserId);
      // The ?? gives an empty configuration when the mapping yields null, so the agent fields
      // below can still be set.
      var generalConfiguration =  this.ConvertToGeneralConfiguration(generalConfigurationEntity) ?? new GeneralConfiguration();
      var applicationSettings = this.applicationSettingsRepository.GetAgentSettings();
      generalConfiguration.StatusCheckInterval = applicationSettings.AgentConnectionStatusCheckTimeIntervalMinutes;
      generalConfiguration.TimeoutInterval = applicationSettings.AgentConnectionTimeoutMinutes;
      // A disabled excess-log deletion is reported as 0 rather than the stored maximum.
      generalConfiguration.NumberOfLogs = applicationSettings.EnableDeleteAgentExcessLogs ? applicationSettings.MaximumLogNumberPerAgent : 0;
      // NumberOfDays is tied to EnableDeleteOldLogs and NumberOfLogs to
      // EnableDeleteAgentExcessLogs. InsertOrUpdate writes the same pairing, so the two stay consistent.
      generalConfiguration.NumberOfDays = applicationSettings.EnableDeleteOldLogs ? applicationSettings.MaximumLogAgeInDays : 0;
      return generalConfiguration;
    }

    public void InsertOrUpdate(string userName, GeneralConfiguration generalConfiguration)
    {
      var authenticatedUser = this.userRepository.Get(userName);
      var generalConfigurationEntity = this.context.general_configurations.SingleOrDefault(x => x.UserId == authenticatedUser.UserId);
      if (generalConfigurationEntity == null)
      {
        // A new row is created by mapping the whole configuration, then bound to the user.
        generalConfigurationEntity = this.mappingEngine.Map<GeneralConfiguration, general_configurations>(generalConfiguration);
        generalConfigurationEntity.UserId = authenticatedUser.UserId;
        this.context.general_configurations.Add(generalConfigurationEntity);
      }
      else
      {
        // Copies matching properties onto the existing row but skips GeneralConfigurationId and
        // UserId, so the row keeps its key and owner whatever the incoming object carries.
        generalConfigurationEntity.InjectFrom(
          new StrictTypeLoopInjection(
            new[]
              {
                StaticReflection.GetMemberName<GeneralConfiguration>(x => x.GeneralConfigurationId),
                StaticReflection.GetMemberName<GeneralConfiguration>(x => x.UserId)
              }),
          generalConfiguration);
      }

      generalConfigurationEntity.ModifiedBy = authenticatedUser.UserId;
      generalConfigurationEntity.ModifiedDate = DateTime.UtcNow;
      // The row is saved before the agent settings are written, so it stays saved even if the
      // settings update fails.
      this.context.SaveChanges();

      var applicationSettings = this.applicationSettingsRepository.GetAgentSettings();
      applicationSettings.AgentConnectionStatusCheckTimeIntervalMinutes = generalConfiguration.StatusCheckInterval;
      applicationSettings.AgentConnectionTimeoutMinutes = generalConfiguration.TimeoutInterval;
      // Zero means off: for example, NumberOfLogs 50 enables excess-log deletion with a maximum of
      // 50, while 0 disables it and stores 0.
      applicationSettings.EnableDeleteAgentExcessLogs = generalConfiguration.NumberOfLogs != 0;
      applicationSettings.MaximumLogNumberPerAgent = generalConfiguration.NumberOfLogs;
      applicationSettings.EnableDeleteOldLogs = generalConfiguration.NumberOfDays != 0;
      applicationSettings.MaximumLogAgeInDays = generalConfiguration.NumberOfDays;
      applicationSettingsRepository.UpdateAgentSettings(applicationSettings);
    }

    private GeneralConfiguration ConvertToGeneralConfiguration(general_configurations generalConfiguration)
    {
      return this.mappingEngine.Map<general_configurations, GeneralConfiguration>(generalConfiguration);
    }
  }
}
