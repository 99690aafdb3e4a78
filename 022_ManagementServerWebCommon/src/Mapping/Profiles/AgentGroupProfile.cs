/*
 * Maps the database's agent and group rows onto a single AgentGroup model, so agents and groups
 * can sit together in one tree. Each row gets a string identifier with an "Agent" or "Group"
 * prefix, so an agent and a group with the same numeric key never clash. Agents are always leaves
 * that point at their group. A group's parent comes from a resolver, while its children and users
 * are filled only when a projection explicitly asks for them.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Mapping.ValueResolvers;
using ManagementServer.Web.Common.Models;
using System.Collections.Generic;

namespace ManagementServer.Web.Common.Mapping.Profiles
{
    /// <summary>
    /// Registers its maps when AutoMapper loads the profile, so every mapping rule lives in the
    /// constructor.
    /// </summary>
    public class AgentGroupProfile : Profile
    {
        public AgentGroupProfile()
        {
            // Agent rows become leaf nodes: for AgentId 7 in GroupId 3, AgentGroupId is "Agent7"
            // and ParentAgentGroupId is "Group3". HasChildren is false, and Description, Children
            // and Users are null. Parent is only populated when a projection explicitly expands
            // it. Backup fields copy the last reported job values. OSArchitecture 64 becomes
            // "64-bit", 32 becomes "32-bit", and any other value leaves Architecture null.
            CreateMap<agent, AgentGroup>()
                .ForMember(destinationMember => destinationMember.AgentGroupId, memberOptions => memberOptions.MapFrom(sourceMember => "Agent" + sourceMember.AgentId))
                .ForMember(destinationMember => destinationMember.Type, memberOptions => memberOptions.MapFrom(sourceMember => AgentGroupType.Agent))
                .ForMember(destinationMember => destinationMember.Name, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.FriendlyName))
                .ForMember(destinationMember => destinationMember.ParentAgentGroupId, memberOptions => memberOptions.MapFrom(sourceMember => "Group" + sourceMember.GroupId))
                .ForMember(destinationMember => destinationMember.Description, memberOptions => memberOptions.MapFrom(sourceMember => (string)null))
                .ForMember(destinationMember => destinationMember.ParentGroupId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.GroupId))
                .ForMember(destinationMember => destinationMember.HasChildren, memberOptions => memberOptions.MapFrom(sourceMember => false))
                .ForMember(destinationMember => destinationMember.Parent, memberOptions => memberOptions.ExplicitExpansion())
                .ForMember(destinationMember => destinationMember.XspUsername, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BackupClientXSPAccount))
                .ForMember(destinationMember => destinationMember.Children, memberOptions => memberOptions.MapFrom(sourceMember => (ICollection<AgentGroup>)null))
                .ForMember(destinationMember => destinationMember.Users, memberOptions => memberOptions.MapFrom(sourceMember => (ICollection<User>)null))
                .ForMember(destinationMember => destinationMember.Connected, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.IsConnected))
                .ForMember(destinationMember => destinationMember.LastBackupDate, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.LastReportedBackupJobDate))
                .ForMember(destinationMember => destinationMember.LastBackupDurationInSeconds, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.LastReportedBackupJobDurationInSeconds))
                .ForMember(destinationMember => destinationMember.LastBackupNumberOfFiles, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.LastReportedBackupJobNumberOfFiles))
                .ForMember(destinationMember => destinationMember.LastBackupSizeInBytes, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.LastReportedBackupJobSizeInBytes))
                .ForMember(destinationMember => destinationMember.LastBackupStatus, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.LastReportedBackupJobStatus))
                .ForMember(destinationMember => destinationMember.OperatingSystem, memberOptions => memberOptions.MapFrom(sourceMember => new OperatingSystemInfo
                {
                    Name = sourceMember.OSName,
                    Edition = sourceMember.OSEdition,
                    Version = sourceMember.OSVersion,
                    ServicePack = sourceMember.OSServicePack,
                    Type = sourceMember.OperatingSystemProductType,
                    Architecture = sourceMember.OSArchitecture == 64
                        ? "64-bit"
                        : (sourceMember.OSArchitecture == 32
                            ? "32-bit"
                            : null)
                }));

            // Group rows use the same "Group" prefix that agents use for their parent, so an
            // agent's ParentAgentGroupId matches its group's AgentGroupId. A root group with no
            // ParentGroupId gets a null ParentAgentGroupId. HasChildren adds subgroup and agent
            // counts, so a group with no subgroups and two agents yields true. Parent always goes
            // through GroupParentResolver. Children (through ChildrenResolver) and Users are
            // filled only when a projection requests them, which keeps ordinary queries from
            // pulling in the subtree.
            CreateMap<group, AgentGroup>()
                .ForMember(destinationMember => destinationMember.AgentGroupId, memberOptions => memberOptions.MapFrom(sourceMember => "Group" + sourceMember.GroupId))
                .ForMember(destinationMember => destinationMember.Type, memberOptions => memberOptions.MapFrom(sourceMember => AgentGroupType.Group))
                .ForMember(destinationMember => destinationMember.Name, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.GroupName))
                .ForMember(destinationMember => destinationMember.ParentAgentGroupId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ParentGroupId.HasValue ? "Group" + sourceMember.ParentGroupId : null))
                .ForMember(destinationMember => destinationMember.ParentGroupId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ParentGroupId))
                .ForMember(destinationMember => destinationMember.HasChildren, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Children.Count + sourceMember.agents.Count > 0))
                .ForMember(destinationMember => destinationMember.Parent, memberOptions => memberOptions.MapFrom<GroupParentResolver>())
                .ForMember(destinationMember => destinationMember.Children, memberOptions => { memberOptions.MapFrom<ChildrenResolver>(); memberOptions.ExplicitExpansion(); })
                .ForMember(destinationMember => destinationMember.Users, memberOptions => { memberOptions.MapFrom(sourceMember => sourceMember.users); memberOptions.ExplicitExpansion(); });

            // Same-type map that copies an AgentGroup onto another AgentGroup member by member,
            // matching members by name.
            CreateMap<AgentGroup, AgentGroup>();
        }
    }
}
