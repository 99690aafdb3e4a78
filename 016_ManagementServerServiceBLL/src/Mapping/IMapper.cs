/*
 * Declares the business layer's mapping contract: build a destination from a source, optionally
 * with context items, or fill an existing object, exposing the AutoMapper instance.
 */
using System.Collections.Generic;
using AutoMapper;

namespace ManagementServer.Service.BLL.Mapping
{
    public interface IMapper
    {
        AutoMapper.IMapper Instance { get; set; }
        TDestination Map<TSource, TDestination>(TSource source);
        TDestination Map<TSource, TDestination>(TSource source, IDictionary<string, object> items);
        void Map<TSource, TDestination>(TSource source, TDestination destination);
    }
}
