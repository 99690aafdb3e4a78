/*
 * Wraps an AutoMapper mapper and forwards every call to the Instance property, which the
 * constructor sets and callers may replace; the items overload copies its entries into
 * AutoMapper's per-call options.
 */
using AutoMapper;
using System.Collections.Generic;

namespace ManagementServer.Service.BLL.Mapping
{
    public class Mapper : IMapper
    {
        public Mapper(AutoMapper.IMapper mapper)
        {
            Instance = mapper;
        }

        public AutoMapper.IMapper Instance { get; set; }

        public void Map<TSource, TDestination>(TSource source, TDestination destination)
        {
            Instance.Map(source, destination);
        }

        public TDestination Map<TSource, TDestination>(TSource source)
        {
            return Instance.Map<TSource, TDestination>(source);
        }

        public TDestination Map<TSource, TDestination>(TSource source, IDictionary<string, object> items)
        {
            return Instance.Map<TSource, TDestination>(source, opt =>
            {
                foreach (var item in items)
                {
                    // Each entry becomes readable by resolvers and actions during this one mapping
                    // only; a null dictionary makes this loop throw.
                    opt.Items.Add(item.Key, item.Value);
                }
            });
        }
    }
}
