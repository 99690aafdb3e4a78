/*
 * Registers AutoMapper maps from the database agent entity to two page view models and to the
 * Agent model, and takes effect once the profile is added to a mapper configuration. The Agent map
 * copies the LastReported* backup columns into LastBackup* members, maps notes and job history,
 * and builds an OperatingSystemInfo from the separate OS columns. AgentAfterMapAction then runs on
 * each mapped Agent after its members are filled.
 */
#region Using Directives

using System;
using System.Linq;
using AutoMapper;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Extensions;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Agents;
using ManagementServer.Web.Mapping.Actions;
using ManagementServer.Web.Models.Agents;

#endregion

namespace ManagementServer.Web.Mapping.Profiles
{
    public class AgentProfile : Profile
    {
        public AgentProfile()
        {
            // HasCloudDevice is true only when the agent has at least one agent_xsp_devices row;
            // an empty collection gives false. (The page model has no architecture member; the
            // Agent model below carries it in OperatingSystem.)
            CreateMap<agent, AgentViewModel>()
                .ForMember(destinationMember => destinationMember.HasCloudDevice,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.agent_xsp_devices.Any()));

            // With no member options, only destination members whose names match source members
            // (directly or by AutoMapper flattening) are filled; the others keep their default
            // values.
            CreateMap<agent, EditAgentViewModel>();
            // The (int?) cast turns the stored job status into a nullable number for
            // LastBackupStatus. CanViewRunningJobStatus and Devices are ignored, so mapping leaves
            // them at their defaults.
            CreateMap<agent, Agent>()
                .ForMember(destinationMember => destinationMember.Connected,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.IsConnected))
                .ForMember(destinationMember => destinationMember.LastBackupStatus,
                    memberOptions =>
                        memberOptions.MapFrom(sourceMember =>
                            (int?) sourceMember.LastReportedBackupJobStatus))
                .ForMember(destinationMember => destinationMember.LastBackupDate,
                    memberOptions =>
                        memberOptions.MapFrom(sourceMember => sourceMember.LastReportedBackupJobDate))
                .ForMember(destinationMember => destinationMember.LastBackupSizeInBytes,
                    memberOptions =>
                        memberOptions.MapFrom(sourceMember => sourceMember.LastReportedBackupJobSizeInBytes))
                .ForMember(destinationMember => destinationMember.JobHistories,
                    memberOptions =>
                    {
                        memberOptions.MapFrom(sourceMember => sourceMember.job_history);
                        // ExplicitExpansion matters only for ProjectTo queries, where job_history
                        // is left out of the projection unless JobHistories is named among the
                        // members to expand. An in-memory Map call still copies it.
                        memberOptions.ExplicitExpansion();
                    })
                .ForMember(destinationMember => destinationMember.CanViewRunningJobStatus, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.LastBackupDurationInSeconds,
                    memberOptions =>
                        memberOptions.MapFrom(sourceMember =>
                            sourceMember.LastReportedBackupJobDurationInSeconds))
                .ForMember(destinationMember => destinationMember.Notes,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.agent_notes))
                .ForMember(destinationMember => destinationMember.Devices,
                    memberOptions =>
                    {
                        // In the OperatingSystem mapping below, OSArchitecture 64 gives "64-bit"
                        // and 32 gives "32-bit". Any other value, such as 0, leaves Architecture
                        // null.
                        memberOptions.Ignore();
                    })
                .ForMember(destinationMember => destinationMember.OperatingSystem,
                    memberOptions => memberOptions.MapFrom(sourceMember => new OperatingSystemInfo
                    {
                        Name = sourceMember.OSName,
                        Edition = sourceMember.OSEdition,
                        Version = sourceMember.OSVersion,
                        ServicePack = sourceMember.OSServicePack,
                        Type = sourceMember.OperatingSystemProductType,
                        Architecture = sourceMember.OSArchitecture == 64 ? "64-bit" : sourceMember.OSArchitecture == 32 ? "32-bit" : null
                    })).AfterMap<AgentAfterMapAction>();
        }
    }
}
