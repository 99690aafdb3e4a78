/*
 * Stores one dashboard configuration per user, found by user name through the user repository. Get
 * turns the entity into a DashboardConfiguration, or returns null when the user has none. Insert
 * creates or updates that entity, stamps the audit fields, saves, and then makes the
 * dashboard_configuration_groups links match the CustomerIds it was given.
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

  public class DashboardConfigurationRepository
  {
    private readonly ManagementServerDatabase context;
    private readonly IMapper mappingEngine;
    private readonly UserRepository userRepository;

    public DashboardConfigurationRepository(ManagementServerDatabase context, IMapper mappingEngine, UserRepository userRepository)
    {
      this.context = context;
      this.mappingEngine = mappingEngine;
      this.userRepository = userRepository;
    }

    public DashboardConfiguration Get(string userName)
    {
      var authenticatedUser = this.userRepository.Get(userName);
      // SingleOrDefault throws if a user has more than one configuration row.
      var dashboardConfigurationEntity = this.context.dashboard_configurations.SingleOrDefault(x => x.UserId == authenticatedUser.UserId);
      return this.ConvertToDashboardConfiguration(dashboardConfigurationEntity);
    }

    /// <summary>
    /// Behaves as an upsert. dashboardConfiguration.CustomerIds must not be null, because it is
    /// both filtered on and enumerated.
    /// </summary>
    public void Insert(string userName, DashboardConfiguration dashboardConfiguration)
    {
      var authenticatedUser = this.userRepository.Get(userName);
      var dashboardConfigurationEntity = this.context.dashboard_configurations.SingleOrDefault(x => x.UserId == authenticatedUser.UserId);
      if (dashboardConfigurationEntity == null)
      {
        dashboardConfigurationEntity = this.mappingEngine.Map<DashboardConfiguration, dashboard_configurations>(dashboardConfiguration);
        dashboardConfigurationEntity.UserId = authenticatedUser.UserId;
        this.context.dashboard_configurations.Add(dashboardConfigurationEntity);
      }
      else
      {
        // The key, owner, audit fields, CustomerIds and JobStatus are named to the injection. The
        // audit fields are set explicitly just below, and the group links are rebuilt afterwards.
        dashboardConfigurationEntity.InjectFrom(
          new StrictTypeLoopInjection(
            new[]
              {
                StaticReflection.GetMemberName<DashboardConfiguration>(x => x.DashboardConfigurationId),
                StaticReflection.GetMemberName<DashboardConfiguration>(x => x.UserId),
                StaticReflection.GetMemberName<DashboardConfiguration>(x => x.ModifiedBy),
                StaticReflection.GetMemberName<DashboardConfiguration>(x => x.ModifiedDate),
                StaticReflection.GetMemberName<DashboardConfiguration>(x => x.CustomerIds),
                StaticReflection.GetMemberName<DashboardConfiguration>(x => x.JobStatus)
              }),
          dashboardConfiguration);
      }

      dashboardConfigurationEntity.ModifiedBy = authenticatedUser.UserId;
      dashboardConfigurationEntity.ModifiedDate = DateTime.UtcNow;
      // This save runs first so that a new entity has its DashboardConfigurationId before links
      // are queried and added with it.
      this.context.SaveChanges();

      // Removes stored links whose group is no longer listed. For example, stored groups {1,2,3}
      // and new CustomerIds {2,4} remove 1 and 3, and the loop below adds 4.
      var configurationGroups = this.context.dashboard_configuration_groups.Where(x => x.DashboardConfigurationId == dashboardConfigurationEntity.DashboardConfigurationId && !dashboardConfiguration.CustomerIds.Contains(x.GroupId)).ToArray();
      foreach (var configurationGroup in configurationGroups)
      {
        this.context.dashboard_configuration_groups.Remove(configurationGroup);
      }
      
      foreach (var groupId in dashboardConfiguration.CustomerIds)
      {
        // Adds only the groups that are not already stored, so group 2 in the example is left
        // untouched.
        if (!this.context.dashboard_configuration_groups.Any(x => x.DashboardConfigurationId == dashboardConfigurationEntity.DashboardConfigurationId && x.GroupId == groupId))
        {
          this.context.dashboard_configuration_groups.Add(new dashboard_configuration_groups
                                                            {
                                                              DashboardConfigurationId = dashboardConfigurationEntity.DashboardConfigurationId,
                                                              GroupId = groupId
                                                            });
        }
      }

      this.context.SaveChanges();
    }

    /// <summary>
    /// job_status is dereferenced, so a configuration must have a loaded status. The groups become
    /// a plain array of GroupIds.
    /// </summary>
    private DashboardConfiguration ConvertToDashboardConfiguration(dashboard_configurations dashboardConfiguration)
    {
      if (dashboardConfiguration == null)
      {
        return null;
      }
      
      return new DashboardConfiguration
               {
                 DashboardConfigurationId = dashboardConfiguration.DashboardConfigurationId,
                 UserId = dashboardConfiguration.UserId,
                 JobStatusId = dashboardConfiguration.JobStatusId,
                 JobStatus = dashboardConfiguration.job_status.Status,
                 JobStatusDays = dashboardConfiguration.JobStatusDays,
                 NumberOfTopCustomers = dashboardConfiguration.NumberOfTopCustomers,
                 CustomerIds = dashboardConfiguration.dashboard_configuration_groups.Select(x => x.GroupId).ToArray(),
                 ModifiedBy = dashboardConfiguration.ModifiedBy,
                 ModifiedDate = dashboardConfiguration.ModifiedDate
               };
    }
  }
}
