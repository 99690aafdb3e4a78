/*
 * Gives each listed cloud storage account model type a fixed display label, looked up by exact
 * runtime Type.
 */
using System;
using System.Collections.Generic;

using ManagementServer.Web.Common.Models.CloudStorageAccounts;

namespace ManagementServer.Web.Razor.Mapping
{
    public class OdataTypeToCloudStorageAccountTypeMap : Dictionary<Type, string>
    {
        /// <summary>
        /// Add throws on a duplicate key, so each type can appear only once.
        /// </summary>
        public OdataTypeToCloudStorageAccountTypeMap()
        {
            Add(typeof(AmazonS3CompatibleCloudStorageAccount), "Amazon S3 Compatible Cloud Storage Account");
            Add(typeof(ObnoLorCloudStorageAccount), "ObnoLor Cloud Storage Account");
        }
    }
}
