using AutoMapper;
using ManagementServer.DataEntities;

namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    /// <summary>
    /// Represents the implementation of  <see cref="Profile"/> to map the agent related data-entities and data-contracts.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This profile has been implemeted using <a href="http://automapper.org/">AutoMapper</a> library.
    /// </para>
    /// </remarks>
    /// <seealso cref="AgentDeviceInfo" />
    /// <seealso cref="agent_system" />
    /// <seealso cref="AgentHostedDatabaseInfo" />
    /// <seealso cref="agent_hosted_databases" />
    /// <seealso cref="AgentPermissions" />
    /// <seealso cref="device_agent_permission" />
    /// <seealso cref="AutoMapper.Profile" />
    public class AgentDeviceProfile : Profile
    {
        /// <summary>
        /// Configures the profile for implementation.
        /// </summary>
        protected override void Configure()
        {
            // Agent systems, hosted databases and permissions map both ways by matching member
            // names.
            Mapper.CreateMap<AgentDeviceInfo, agent_system>();
            Mapper.CreateMap<agent_system, AgentDeviceInfo>();
            Mapper.CreateMap<AgentHostedDatabaseInfo, agent_hosted_databases>();
            Mapper.CreateMap<agent_hosted_databases, AgentHostedDatabaseInfo>();
            // Permission entities and contracts must keep the same member names, because no member
            // has its own rule.
            Mapper.CreateMap<device_agent_permission, AgentPermissions>();
            Mapper.CreateMap<AgentPermissions, device_agent_permission>();
        }
    }
}
