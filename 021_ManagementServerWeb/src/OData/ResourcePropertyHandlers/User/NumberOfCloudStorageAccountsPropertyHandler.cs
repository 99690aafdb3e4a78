using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Common.Models;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace ManagementServer.Web.OData.ResourcePropertyHandlers.User
{
    /// <summary>
    /// Counts the user's cloud storage accounts of both kinds, ObnoLor and Amazon S3 compatible, as
    /// one total.
    /// </summary>
    public class NumberOfCloudStorageAccountsPropertyHandler : IODataResourcePropertyHandler<Common.Models.User, long>
    {
        public string PropertyName
        {
            get { return $"{nameof(Common.Models.User.NumberOfCloudStorageAccounts)}"; }
        }

        public long Handle(Common.Models.User user, IServiceProvider serviceProvider)
        {
            using var serviceScope = serviceProvider.CreateScope();

            UserRepository userRepository = serviceScope.ServiceProvider.GetService<UserRepository>();
            StorageServerGroupRepository storageServerGroupRepository = serviceScope.ServiceProvider.GetService<StorageServerGroupRepository>();

            // ObnoLor accounts are found by user name, while the S3 compatible ones below are
            // found by user id.
            long obnoLorNumberOfCloudStorageAccounts = storageServerGroupRepository.GetNumberOfAssociatedCloudStorageAccounts(user.UserName);
            long amazonS3NumberOfCloudStorageAccounts = userRepository.GetNumberOfAmazonS3CompatibleCloudStorageAccounts(user.UserId);
            // Two ObnoLor accounts plus three S3 compatible accounts give 5.
            return obnoLorNumberOfCloudStorageAccounts + amazonS3NumberOfCloudStorageAccounts;
        }
    }
}
