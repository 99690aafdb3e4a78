/*
 * Adapts an AutoMapper engine to the application's own IMappingEngine interface, forwarding each
 * call unchanged so that callers depend only on that interface.
 */
namespace ManagementServer.Service.BLL.Mapping
{
    public class MappingEngine : IMappingEngine
    {
        private readonly AutoMapper.IMappingEngine mappingEngine;

        public MappingEngine(AutoMapper.IMappingEngine mappingEngine)
        {
            this.mappingEngine = mappingEngine;
        }

        /// <summary>
        /// Copies source members onto the existing destination object instead of creating a new
        /// one.
        /// </summary>
        public void Map<TSource, TDestination>(TSource source, TDestination destination)
        {
            this.mappingEngine.Map<TSource, TDestination>(source, destination);
        }

        public TDestination Map<TSource, TDestination>(TSource source)
        {
            return this.mappingEngine.Map<TSource, TDestination>(source);
        }
    }
}
