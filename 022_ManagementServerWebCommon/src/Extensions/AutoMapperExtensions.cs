/*
 * Passes per-call values through AutoMapper's mapping options. Values go into the options' Items
 * dictionary, and resolvers read them back from the ResolutionContext while mapping.
 * MapFromBackupClientLicense and ShouldMapFromBackupClientLicense are a setter and reader pair for
 * one bool flag stored under a single shared key.
 */
using AutoMapper;
using System.Linq.Expressions;

namespace ManagementServer.Web.Common.Extensions
{
    public static class AutoMapperExtensions
    {
        /// <summary>
        /// The key text is "MapFromBackupClientLicenseKeyName", and the setter and the reader must
        /// both use this same constant.
        /// </summary>
        private const string MapFromBackupClientLicenseKeyName = nameof(MapFromBackupClientLicenseKeyName);

        public static IMappingOperationOptions<TSource, TDestination> MapFromBackupClientLicense<TSource, TDestination>(this IMappingOperationOptions<TSource, TDestination> opts, bool value)
        {
            return opts.Set(MapFromBackupClientLicenseKeyName, value);
        }

        public static bool ShouldMapFromBackupClientLicense(this ResolutionContext context)
        {
            // If the flag was never set, the result is true, so a plain Map call maps from the
            // backup client license.
            return context.Get(MapFromBackupClientLicenseKeyName, true);
        }

        public static IMappingOperationOptions<TSource, TDestination> Set<TSource, TDestination, TValue>(this IMappingOperationOptions<TSource, TDestination> opts, string keyName, TValue value)
        {
            // The indexer overwrites any earlier value under the same key rather than failing on a
            // duplicate.
            opts.Items[keyName] = value;

            return opts;
        }

        public static T Get<T>(this ResolutionContext context, string keyName, T defaultValue) where T : class
        {
            // A Map call without options has no items (AutoMapper 11+ throws on reading them).
            if (!context.TryGetItems(out var items) || !items.ContainsKey(keyName))
            {
                return defaultValue;
            }

            // "as" returns null, not defaultValue, when the stored value is not a T.
            return items[keyName] as T;
        }

        public static bool Get(this ResolutionContext context, string keyName, bool defaultValue)
        {
            if (!context.TryGetItems(out var items) || !items.ContainsKey(keyName))
            {
                return defaultValue;
            }

            // The unboxing cast throws if the stored value is null or is not a bool.
            return (bool)items[keyName];
        }
    }
}
