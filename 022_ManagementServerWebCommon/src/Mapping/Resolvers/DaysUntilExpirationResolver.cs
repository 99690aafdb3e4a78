/*
 * AutoMapper resolver that fills a days-until-expiration member for two mappings: database cloud
 * storage accounts to the web ObnoLor model, and Amazon S3 compatible accounts to the web model
 * aliased as CloudStorageAccountModel. The alias keeps the web model apart from the source type of
 * the same name. Both overloads pass the source's backup client license expiration date to one
 * calculator.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Helpers;
using ObnoLorCloudStorageAccount = ManagementServer.Web.Common.Models.CloudStorageAccounts.ObnoLorCloudStorageAccount;
using CloudStorageAccountModel = ManagementServer.Web.Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount;

namespace ManagementServer.Web.Common.Mapping.Resolvers
{
    /// <summary>
    /// Whole days left until the account's backup client license expires, negative once it has;
    /// null without an expiration date.
    /// </summary>
    public class DaysUntilExpirationResolver : IValueResolver<cloud_storage_account, ObnoLorCloudStorageAccount, double?>,
        IValueResolver<AmazonS3CompatibleCloudStorageAccount, CloudStorageAccountModel, double?>
    {
        /// <summary>
        /// Built once per resolver from the injected date provider and shared by both overloads.
        /// </summary>
        private readonly CloudStorageAccountValueCalculator calculator;

        public DaysUntilExpirationResolver(IDateTimeProvider dateTimeProvider)
        {
            calculator = new CloudStorageAccountValueCalculator(dateTimeProvider);
        }

        public double? Resolve(cloud_storage_account source, ObnoLorCloudStorageAccount destination, double? destMember, ResolutionContext context)
        {
            return calculator.CalculateDaysUntilDate(source.BackupClientLicenseExpirationDate);
        }

        public double? Resolve(AmazonS3CompatibleCloudStorageAccount source, CloudStorageAccountModel destination, double? destMember, ResolutionContext context)
        {
            return calculator.CalculateDaysUntilDate(source.BackupClientLicenseExpirationDate);
        }
    }
}
