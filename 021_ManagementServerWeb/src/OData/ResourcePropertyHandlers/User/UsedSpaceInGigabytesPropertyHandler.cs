/*
 * Adds the ObnoLor bytes, looked up by user name, to the Amazon S3 compatible bytes, looked up by
 * user id, and returns the total in gigabytes. Each call opens its own DI scope for the
 * repositories.
 */
using Humanizer;
using Humanizer.Bytes;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Common.Models;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace ManagementServer.Web.OData.ResourcePropertyHandlers.User
{
    /// <summary>
    /// Supplies UsedSpaceInGigabytes as the sum of the ObnoLor and the Amazon S3 compatible used
    /// space.
    /// </summary>
    public class UsedSpaceInGigabytesPropertyHandler : IODataResourcePropertyHandler<Common.Models.User, decimal?>
    {
        public string PropertyName
        {
            get { return $"{nameof(Common.Models.User.UsedSpaceInGigabytes)}"; }
        }

        public decimal? Handle(Common.Models.User user, IServiceProvider serviceProvider)
        {
            using var serviceScope = serviceProvider.CreateScope();

            UserRepository userRepository = serviceScope.ServiceProvider.GetService<UserRepository>();
            IStorageServerRepository storageServerRepository = serviceScope.ServiceProvider.GetService<IStorageServerRepository>();
            StorageServerGroupRepository storageServerGroupRepository = serviceScope.ServiceProvider.GetService<StorageServerGroupRepository>();

            decimal? obnoLorCloudStorageAccountsUsedSpaceInBytes = storageServerGroupRepository.GetObnoLorCloudStorageAccountsUsedSpaceInBytes(user.UserName);
            decimal? amazonS3CompatibleCloudStorageAccountsUsedSpaceInBytes = userRepository.GetAmazonS3CompatibleCloudStorageAccountsUsedSpaceInBytes(user.UserId);
            // This is lifted decimal? addition, so if either lookup returns null the sum is null.
            decimal? totalStorageServerStorageAccountsUsedSpaceInBytes = obnoLorCloudStorageAccountsUsedSpaceInBytes + amazonS3CompatibleCloudStorageAccountsUsedSpaceInBytes;
            // A null or non-positive total fails the comparison and yields 0. Otherwise, for
            // example, 1073741824 plus 536870912 bytes, truncated to long and divided by 1024
            // cubed, gives 1.5.
            return totalStorageServerStorageAccountsUsedSpaceInBytes > 0 ? (decimal?)ByteSizeExtensions.Bytes((long)totalStorageServerStorageAccountsUsedSpaceInBytes.Value).Gigabytes : 0;
        }
    }
}
