/*
 * Loads account details onto a mapped cloud storage account and records whether its user exists on
 * the storage server. Success sets the flag, while a UserNotFoundException clears it and resets
 * the status and quota settings.
 */
using AutoMapper;
using ManagementServer.Common;
using ManagementServer.Service.BLL.Mapping;
using ManagementServer.Service.BLL.Models;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Service.BLL.Services;
using ManagementServer.Web.Common.Models;
using Microsoft.Extensions.Logging;
using CloudStorageAccount = ManagementServer.Database.Model.cloud_storage_account;

namespace ManagementServer.Web.Mapping.Actions
{
    public class SetStorageServerUserExistsAction : IMappingAction<CloudStorageAccount, ManagementServer.Service.BLL.Models.CloudStorageAccount>
    {
        private readonly ILogger logger;
        private readonly ManagementServer.Services.BLL.Services.ICloudStorageAccountService cloudStorageAccountService;

        public SetStorageServerUserExistsAction(ILogger<SetStorageServerUserExistsAction> logger, ManagementServer.Services.BLL.Services.ICloudStorageAccountService cloudStorageAccountService)
        {
            this.logger = logger;
            this.cloudStorageAccountService = cloudStorageAccountService;
        }

        public void Process(CloudStorageAccount source, ManagementServer.Service.BLL.Models.CloudStorageAccount destination, ResolutionContext context)
        {
            try
            {
                var includeComputers = false;
                // IncludeComputers is optional in the context items and defaults to false. A value
                // that is present must be a bool, or the cast throws an exception that the catch
                // below does not handle.
                if (context.Items.ContainsKey("IncludeComputers"))
                {
                    includeComputers = (bool)context.Items["IncludeComputers"];
                }
                this.cloudStorageAccountService.GetAccountDetails(destination, includeComputers);
                // The flag is set only after the details call returns without throwing.
                destination.StorageServerUserExists = true;
            }
            catch (ManagementServer.Service.BLL.UserNotFoundException unfe)
            {
                // Only UserNotFoundException is handled here; other exceptions from the details
                // call propagate out of the mapping.
                destination.StorageServerUserExists = false;
                // Account, license, quota, quota-action and restore window fields go back to their
                // types' default values.
                destination.AccountStatus = default;
                destination.LicenseStatus = default;
                destination.QuotaSetting = default;
                destination.NearQuotaAction = default;
                destination.AtQuotaAction = default;
                destination.OverQuotaAction = default;
                destination.RestoreWindowType = default;
                // The whole exception text is logged as a warning, and mapping continues.
                this.logger.LogWarning(unfe.ToString());
            }
        }
    }
}
