namespace ManagementServer.Web.Common.Mapping.ValueResolvers
{
    using System.Collections.Generic;
    using System.Linq;
    using AutoMapper;
    using ManagementServer.Database.Model;
    using ManagementServer.Web.Common.Models;

    /// <summary>
    /// A group's child groups followed by its agents, each mapped as a tree node.
    /// </summary>
    public class ChildrenResolver : IValueResolver<group, AgentGroup, ICollection<AgentGroup>>
    {
        public ICollection<AgentGroup> Resolve(group source, AgentGroup destination, ICollection<AgentGroup> destMember, ResolutionContext context)
        {
            return (source.Children ?? new List<group>()).Select(x => context.Mapper.Map<group, AgentGroup>(x))
                .Concat((source.agents ?? new List<agent>()).Select(x => context.Mapper.Map<agent, AgentGroup>(x)))
                .ToList();
        }
    }
}
