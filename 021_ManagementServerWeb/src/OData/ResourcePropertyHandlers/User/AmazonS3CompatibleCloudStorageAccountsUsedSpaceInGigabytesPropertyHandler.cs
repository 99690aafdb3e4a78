/*
 * Gets a user's used space across Amazon S3 compatible cloud storage accounts in gigabytes: the
 * user repository supplies the byte total, and Humanizer's ByteSize converts it.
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
    /// Supplies the computed value of User.AmazonS3CompatibleCloudStorageAccountsUsedSpaceInGigabytes when a
    /// user record is serialized over OData.
    /// </summary>
    public class AmazonS3CompatibleCloudStorageAccountsUsedSpaceInGigabytesPropertyHandler : IODataResourcePropertyHandler<Common.Models.User, decimal?>
    {
        public string PropertyName
        {
            get { return $"{nameof(Common.Models.User.AmazonS3CompatibleCloudStorageAccountsUsedSpaceInGigabytes)}"; }
        }

        public decimal? Handle(Common.Models.User user, IServiceProvider serviceProvider)
        {
            // Startup registers handlers as singletons while UserRepository is scoped, so each
            // call opens its own scope and disposes it on return.
            using var serviceScope = serviceProvider.CreateScope();

            UserRepository userRepository = serviceScope.ServiceProvider.GetService<UserRepository>();

            decimal? amazonS3CompatibleCloudStorageAccountsUsedSpaceInBytes = userRepository.GetAmazonS3CompatibleCloudStorageAccountsUsedSpaceInBytes(user.UserId);
            // A null total counts as 0 bytes, and any fraction is dropped by the cast to long.
            ByteSize byteSize = ByteSizeExtensions.Bytes((long)(amazonS3CompatibleCloudStorageAccountsUsedSpaceInBytes ?? 0));
            // ByteSize counts 1024-based units, so 1073741824 bytes gives 1.
            return (decimal)byteSize.Gigabytes;
        }
    }
}
