namespace ManagementServer.Service.BLL.Mapping
{
    /// <summary>
    /// Represents the implementation of interface IMappingEngine.
    /// </summary>
    public interface IMappingEngine
    {
        /// <summary>
        /// Performs the mapping on the basis of the source and destination types.
        /// </summary>
        /// <typeparam name="TSource">The type of the source.</typeparam>
        /// <typeparam name="TDestination">The type of the destination.</typeparam>
        /// <param name="source">The source.</param>
        TDestination Map<TSource, TDestination>(TSource source);

        /// <summary>
        /// Performs the mapping on the basis of the source and destination types.
        /// </summary>
        /// <typeparam name="TSource">The type of the source.</typeparam>
        /// <typeparam name="TDestination">The type of the destination.</typeparam>
        /// <param name="source">The source.</param>
        /// <param name="destination">The destination.</param>
        void Map<TSource, TDestination>(TSource source, TDestination destination);
    }
}
