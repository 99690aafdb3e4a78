/*
 * Adds an AutoMapper extension that marks every destination member without a matching source
 * member as ignored.
 */
using System;
using System.Linq;
using System.Web;
using AutoMapper;
using System.Management;
using System.Security;

public static class MappingExtension
{
    public static IMappingExpression<TSource, TDestination> IgnoreAllNonExisting<TSource, TDestination>(
        this IMappingExpression<TSource, TDestination> expression)
    {
        var sourceType = typeof(TSource);
        var destinationType = typeof(TDestination);
        // First throws if no map for this type pair is registered yet, so call it chained after
        // CreateMap.
        var existingMaps = Mapper.GetAllTypeMaps().First(x => x.SourceType.Equals(sourceType)
            && x.DestinationType.Equals(destinationType));
        foreach (var property in existingMaps.GetUnmappedPropertyNames())
        {
            expression.ForMember(property, opt => opt.Ignore());
        }
        return expression;
    }
}
