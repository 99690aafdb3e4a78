/*
 * Turns a type name string into a CLR Type. Names starting with "Edm." (any letter case) are read
 * as OData primitive kinds and mapped to non-nullable CLR types. Other names are looked up in a
 * static dictionary seeded with model types. On a miss, loaded assemblies whose full name starts
 * with "ManagementServer" are searched, and a hit is cached in the same dictionary. Reads and
 * writes of that shared dictionary lock on it, and unresolvable names throw ArgumentException.
 */
using Microsoft.OData.Edm;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ManagementServer.Web.OData
{
    public static class EdmClrTypeUtils
    {
        /// <summary>
        /// Keys are lookup names rather than full CLR names, so "Jobs.Job" resolves without
        /// reflection. The map also grows at runtime with names found in assemblies.
        /// </summary>
        private static readonly Dictionary<string, Type> TypeMap = new Dictionary<string, Type>
                                                                   {   
                                                                       { "Devices.Device", typeof(Common.Models.Device) }, 
                                                                       { "Jobs.Job", typeof(Common.Models.Jobs.Job) }, 
                                                                       { "StorageServer.ObnoLorStorageServer", typeof(Common.Models.StorageServers.ObnoLorStorageServer) },
                                                                       { "StorageServer.AmazonS3CompatibleStorageServer", typeof(Common.Models.StorageServers.AmazonS3CompatibleStorageServer) },
                                                                       { "CloudStorageAccount.AmazonS3CompatibleCloudStorageAccount", typeof(Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount) },
                                                                       { "CloudStorageAccount.CloudStorageAccount", typeof(Common.Models.CloudStorageAccounts.CloudStorageAccount) },
                                                                       { "CloudStorageAccount.ICloudStorageAccount", typeof(Common.Models.CloudStorageAccounts.ICloudStorageAccount) },
                                                                    };

        /// <summary>
        /// Null is rejected here; every other check and the lookup happen in TranslateEdmType.
        /// </summary>
        public static Type GetInstanceType(string typeName)
        {
            if (typeName == null)
            {
                throw new ArgumentNullException(nameof(typeName));
            }
          
            var clrType = TranslateEdmType(typeName);
         
            return clrType;
        }

        /// <summary>
        /// Value-type kinds become Nullable&lt;T&gt; when isNullable is set. Binary, Stream and
        /// String are reference types, so they ignore the flag. Kinds with no case fall through to
        /// NotSupportedException.
        /// </summary>
        private static Type GetPrimitiveClrType(EdmPrimitiveTypeKind typeKind, bool isNullable)
        {
            switch (typeKind)
            {
                case EdmPrimitiveTypeKind.Binary: 
                    return typeof(byte[]);
                case EdmPrimitiveTypeKind.Boolean: 
                    return isNullable ? typeof(bool?) : typeof(bool);
                case EdmPrimitiveTypeKind.Byte: 
                    return isNullable ? typeof(byte?) : typeof(byte);
                case EdmPrimitiveTypeKind.Date:
                    return isNullable ? typeof(Date?) : typeof(Date);
                case EdmPrimitiveTypeKind.DateTimeOffset: 
                    return isNullable ? typeof(DateTimeOffset?) : typeof(DateTimeOffset);
                case EdmPrimitiveTypeKind.Decimal: 
                    return isNullable ? typeof(decimal?) : typeof(decimal);
                case EdmPrimitiveTypeKind.Double: 
                    return isNullable ? typeof(double?) : typeof(double);
                case EdmPrimitiveTypeKind.Duration:
                    return isNullable ? typeof(TimeSpan?) : typeof(TimeSpan);
                case EdmPrimitiveTypeKind.Guid: 
                    return isNullable ? typeof(Guid?) : typeof(Guid);
                case EdmPrimitiveTypeKind.Int16: 
                    return isNullable ? typeof(short?) : typeof(short);
                case EdmPrimitiveTypeKind.Int32: 
                    return isNullable ? typeof(int?) : typeof(int);
                case EdmPrimitiveTypeKind.Int64: 
                    return isNullable ? typeof(long?) : typeof(long);
                case EdmPrimitiveTypeKind.SByte: 
                    return isNullable ? typeof(sbyte?) : typeof(sbyte);
                case EdmPrimitiveTypeKind.Single: 
                    return isNullable ? typeof(float?) : typeof(float);
                case EdmPrimitiveTypeKind.Stream: 
                    return typeof(Stream);
                case EdmPrimitiveTypeKind.String: 
                    return typeof(string);
                case EdmPrimitiveTypeKind.TimeOfDay: 
                    return isNullable ? typeof(TimeOfDay?) : typeof(TimeOfDay);
            }
            throw new NotSupportedException(typeKind.ToString());
        }

        private static Type TranslateEdmType(string typeName)
        {
            var entityNamespace = "Edm.";

            // The prefix test ignores case, so "edm.Int32" also enters this branch and Substring
            // leaves "Int32".
            if (typeName.StartsWith(entityNamespace, StringComparison.OrdinalIgnoreCase))
            {
                var primitiveTypeString = typeName.Substring(entityNamespace.Length);
                // This TryParse overload is case-sensitive, so "Edm.int32" passes the prefix test
                // but fails here with ArgumentException.
                if (!Enum.TryParse(primitiveTypeString, out EdmPrimitiveTypeKind primitiveType))
                {
                    throw new ArgumentException("The value '" +
                        primitiveTypeString +
                        "' is not valid entity data model primitive type kind.");
                }
                // Nullability is fixed to false, so "Edm.Int32" yields int, never int?.
                var clrType = GetPrimitiveClrType(primitiveType, false);
                return clrType; // ex: "Edm.Binary" -> "byte[]"
            }
     
            return GetTypeFromModels(typeName);
        }

        private static Type GetTypeFromModels(string typeName)
        {
            // Dictionary is not safe for concurrent reads and writes, and the map is written
            // below, so every access takes this lock.
            lock (TypeMap)
            {
                if (TypeMap.ContainsKey(typeName))
                {
                    return TypeMap[typeName];
                }
            }

            // The lock is not held during the scan, so two callers can resolve the same name at
            // once. Both then write the entry, and the indexer assignment overwrites instead of
            // throwing on a duplicate key.
            var managementServerAssemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.FullName.StartsWith("ManagementServer")).ToList();

            foreach (var assembly in managementServerAssemblies)
            {
                // Assembly.GetType needs the full CLR name. A null result moves the search on to
                // the next assembly.
                var entityType = assembly.GetType(typeName, throwOnError: false);
              
                if (entityType != null)
                {
                    lock (TypeMap)
                    {
                        TypeMap[typeName] = entityType;
                    }
                    return entityType;
                }
            }

            // Reached when the name is neither cached nor defined in any matching assembly.
            throw new ArgumentException($"The type '{typeName}' doesn't exist in the type map.");
        }
    }
}
