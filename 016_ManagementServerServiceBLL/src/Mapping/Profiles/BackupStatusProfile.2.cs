using AutoMapper;
using ManagementServer.DataEntities;

namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    /// <summary>
    /// Represents the implementation of  <see cref="Profile" /> to map the backup status data-entities and data-contracts.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This profile has been implemeted using <a href="http://automapper.org/">AutoMapper</a> library.
    /// </para>
    /// </remarks>
    /// <seealso cref="AgentLastBackupStatus"/>
    /// <seealso cref="device_last_backup_status"/>
    /// <seealso cref="AutoMapper.Profile" />
    public class BackupStatusProfile : Profile
    {
        /// <summary>
        /// Configures the profile for implementation.
        /// </summary>
        protected override void Configure()
        {
            // Last backup status maps both ways by matching member names.
            Mapper.CreateMap<device_last_backup_status, AgentLastBackupStatus>();
            // The reverse map overwrites every member whose name matches, including key fields,
            // when mapping onto a tracked entity.
            Mapper.CreateMap<AgentLastBackupStatus, device_last_backup_status>();
        }
    }
}
