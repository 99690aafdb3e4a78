/*
 * Supplies the nullable quota usage percentage for an S3-compatible cloud storage account model
 * during AutoMapper mapping, leaving the calculation to CloudStorageAccountValueCalculator.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Helpers;
using ManagementServer.Web.Common.Extensions;
using CloudStorageAccountModel = ManagementServer.Web.Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount;

namespace ManagementServer.Web.Common.Mapping.Resolvers
{
    public class QuotaPercentResolver : IValueResolver<AmazonS3CompatibleCloudStorageAccount, CloudStorageAccountModel, double?>
    {
        public double? Resolve(AmazonS3CompatibleCloudStorageAccount source, CloudStorageAccountModel destination,
            double? destMember, ResolutionContext context)
        {
            // The flag from the mapping context selects whether the backup client license is the
            // quota basis, in the same way as the bytes and gigabytes resolvers.
            var mapFromBackupClientLicense = context.ShouldMapFromBackupClientLicense();
            return CloudStorageAccountValueCalculator.GetQuotaPercent(source, mapFromBackupClientLicense);
        }
    }
}
