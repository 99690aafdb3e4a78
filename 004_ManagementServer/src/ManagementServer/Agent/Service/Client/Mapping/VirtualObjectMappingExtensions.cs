/*
 * Adds the name and parent members that both virtual object types share to an AutoMapper map. It
 * is an extension on the map expression, so each profile can chain it straight after CreateMap.
 */
using AutoMapper;

namespace ManagementServer.Agent.Service.Client.Mapping
{
    public static class VirtualObjectMappingExtensions
    {
        /// <summary>The members every virtual object carries: its name and, mapped the same way, its parent.</summary>
        public static IMappingExpression<TSource, TDestination> ApplyVirtualObjectMapping<TSource, TDestination>(
            this IMappingExpression<TSource, TDestination> expression)
            where TSource : ALVONO.VirtualObject
            where TDestination : AgentService.VirtualObject
        {
            // Returns the same expression, so more ForMember calls can follow. AutoMapper maps
            // Parent with whatever map is configured for the parent's types.
            return expression
                .ForMember(destination => destination.Name, options => options.MapFrom(source => source.Name))
                .ForMember(destination => destination.Parent, options => options.MapFrom(source => source.Parent));
        }
    }
}
