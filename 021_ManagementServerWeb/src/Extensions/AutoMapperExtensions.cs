/*
 * Carries per-call values from a Map call to AutoMapper resolvers through the mapping operation's
 * item dictionary. Callers attach OData query options or the two used-space skip flags with the
 * With methods on the options passed to Map. Resolvers and converters then read them back from the
 * ResolutionContext under the same string keys. The keys are private constants, so writer and
 * reader stay matched only when both go through these methods.
 */
using AutoMapper;
using Microsoft.AspNet.OData.Query;
using static ManagementServer.Web.Common.Extensions.AutoMapperExtensions;

namespace ManagementServer.Web.Extensions
{
    public static class AutoMapperExtensions
    {
        /// <summary>
        /// Item key shared by WithODataQueryOptions and GetODataQueryOptions; a value stored under
        /// it that is not ODataQueryOptions reads back as null because of the as cast.
        /// </summary>
        private const string ODataQueryOptionsKeyName = "ODataQueryOptions";

        private const string ShouldSkipQueryingStorageServersForUsedSpaceKeyName = "ShouldSkipQueryingStorageServersForUsedSpace";

        private const string ShouldSkipQueryingCloudStorageAccountsForUsedSpaceKeyName = "ShouldSkipQueryingCloudStorageAccountsForUsedSpace";

        public static IMappingOperationOptions<TSource, TDestination> WithODataQueryOptions<TSource, TDestination>(this IMappingOperationOptions<TSource, TDestination> opts, ODataQueryOptions queryOptions)
        {
            return opts.Set(ODataQueryOptionsKeyName, queryOptions);
        }

        public static ODataQueryOptions GetODataQueryOptions(this ResolutionContext context)
        {
            // A plain Map call (no options) has no items: then there are no query options.
            return context.TryGetItems(out var items) && items.TryGetValue(ODataQueryOptionsKeyName, out var value) ? value as ODataQueryOptions : null;
        }

        public static IMappingOperationOptions<TSource, TDestination> WithShouldSkipQueryingStorageServersForUsedSpace<TSource, TDestination>(this IMappingOperationOptions<TSource, TDestination> opts, bool value)
        {
            return opts.Set(ShouldSkipQueryingStorageServersForUsedSpaceKeyName, value);
        }

        public static IMappingOperationOptions<TSource, TDestination> WithShouldSkipQueryingCloudStorageAccountsForUsedSpace<TSource, TDestination>(this IMappingOperationOptions<TSource, TDestination> opts, bool value)
        {
            return opts.Set(ShouldSkipQueryingCloudStorageAccountsForUsedSpaceKeyName, value);
        }

        /// <summary>
        /// False is passed as the default value, so a mapping that never called the matching With
        /// method does not skip querying storage servers.
        /// </summary>
        public static bool ShouldSkipQueryingStorageServersForUsedSpace(this ResolutionContext context)
        {
            return context.Get(ShouldSkipQueryingStorageServersForUsedSpaceKeyName, false);
        }

        /// <summary>
        /// Same pattern as the storage-server flag, with its own key, so the two flags are set and
        /// read independently.
        /// </summary>
        public static bool ShouldSkipQueryingCloudStorageAccountsForUsedSpace(this ResolutionContext context)
        {
            return context.Get(ShouldSkipQueryingCloudStorageAccountsForUsedSpaceKeyName, false);
        }

        /// <summary>
        /// Maps an untyped source and swaps a null opts for a no-op callback, so the options-taking
        /// Map overload runs whether or not options are supplied.
        /// </summary>
        public static TDestination MapOptions<TSource, TDestination>(this IMapper mapper, object source, System.Action<IMappingOperationOptions<object, TDestination>> opts = null)
        {
            return mapper.Map<TDestination>(source, opts ?? (_ => { }));
        }
    }
}
