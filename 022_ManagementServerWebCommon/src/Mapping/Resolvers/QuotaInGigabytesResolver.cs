/*
 * Supplies the nullable quota in gigabytes for an S3-compatible cloud storage account model during
 * AutoMapper mapping, leaving the calculation to CloudStorageAccountValueCalculator.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Helpers;
using ManagementServer.Web.Common.Extensions;
using CloudStorageAccountModel = ManagementServer.Web.Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount;

namespace ManagementServer.Web.Common.Mapping.Resolvers
{
    public class QuotaInGigabytesResolver : IValueResolver<AmazonS3CompatibleCloudStorageAccount, CloudStorageAccountModel, int?>
    {
        public int? Resolve(AmazonS3CompatibleCloudStorageAccount source, CloudStorageAccountModel destination,
            int? destMember, ResolutionContext context)
        {
            // The flag comes from the mapping context, not the source, so it decides whether the
            // quota is based on the backup client license.
            var mapFromBackupClientLicense = context.ShouldMapFromBackupClientLicense();
            return CloudStorageAccountValueCalculator.GetQuotaInGigabytes(source, mapFromBackupClientLicense);
        }
    }
}
