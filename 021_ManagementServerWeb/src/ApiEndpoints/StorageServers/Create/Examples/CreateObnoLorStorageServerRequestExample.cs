/*
 * Gives the API documentation a filled-in ObnoLor create request with fixed connection, group,
 * quota, restore-window and storage-path values.
 */
using System;
using ManagementServer.Common;
using ManagementServer.Web.Common.Models.StorageServers;
using Converters = NJsonSchema.Converters;

namespace ManagementServer.Web.ApiEndpoints.StorageServers.Create.Examples
{
    /// <summary>
    /// The discriminator marks this example as the ObnoLor variant of the polymorphic create
    /// request.
    /// </summary>
    [Converters.JsonInheritance("#StorageServer.CreateObnoLorStorageServerRequest", typeof(CreateObnoLorStorageServerRequestExample))]
    public class CreateObnoLorStorageServerRequestExample : CreateObnoLorStorageServerRequest
    {
        /// <summary>
        /// Near and over quota percents of 90 and 110, for both group and account, match the values
        /// in the ObnoLor response sample.
        /// </summary>
        public CreateObnoLorStorageServerRequestExample()
        {
            Url = "https://localhost/BackupServer";
            ApiKey = "apiKey";
            ServerAddress = "localhost";
            ServerPort = 308;
            Group = "Everyone";
            GroupNearQuotaPercent = 90;
            GroupOverQuotaPercent = 110;
            NearQuotaPercent = 90;
            OverQuotaPercent = 110;
            RestoreWindowLength = 1;
            PrimaryStoragePath = @"C:\UserData";
            TermsAndConditions = String.Empty;
        }
    }
}
