namespace ManagementServer.Web.Common.Mapping.ValueResolvers
{
    using AutoMapper;
    using ManagementServer.Database.Model;
    using ManagementServer.Web.Common.Models;

    /// <summary>
    /// The group's parent in the agents-and-groups tree, given without its own parent and children
    /// so that mapping a tree never walks back down into the group it came from.
    /// </summary>
    public class GroupParentResolver : IValueResolver<group, AgentGroup, AgentGroup>
    {
        public AgentGroup Resolve(group source, AgentGroup destination, AgentGroup destMember, ResolutionContext context)
        {
            var parent = source.Parent;
            if (parent == null)
            {
                return null;
            }

            return new AgentGroup
            {
                AgentGroupId = "Group" + parent.GroupId,
                Type = AgentGroupType.Group,
                Name = parent.GroupName,
                Description = parent.Description,
                ParentGroupId = parent.ParentGroupId,
                ParentAgentGroupId = parent.ParentGroupId.HasValue ? "Group" + parent.ParentGroupId : null,
                HasChildren = true
            };
        }
    }
}
