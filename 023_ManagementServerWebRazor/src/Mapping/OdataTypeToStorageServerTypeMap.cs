/*
 * Labels the two storage server model types with display names. A type not listed here has no
 * entry, so an indexer lookup for it throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;

using ManagementServer.Web.Common.Models.StorageServers;

namespace ManagementServer.Web.Razor.Mapping
{
    public class OdataTypeToStorageServerTypeMap : Dictionary<Type, string>
    {
        public OdataTypeToStorageServerTypeMap()
        {
            Add(typeof(AmazonS3CompatibleStorageServer), "Amazon S3 Compatible Storage Server");
            Add(typeof(ObnoLorStorageServer), "ObnoLor Storage Server");
        }
    }
}
