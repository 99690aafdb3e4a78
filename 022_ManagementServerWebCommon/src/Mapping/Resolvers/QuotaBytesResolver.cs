/*
 * Supplies the nullable quota in bytes for an S3-compatible cloud storage account model during
 * AutoMapper mapping, leaving the calculation to CloudStorageAccountValueCalculator.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Helpers;
using ManagementServer.Web.Common.Extensions;
using CloudStorageAccountModel = ManagementServer.Web.Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount;

namespace ManagementServer.Web.Common.Mapping.Resolvers
{
    public class QuotaBytesResolver : IValueResolver<AmazonS3CompatibleCloudStorageAccount, CloudStorageAccountModel, long?>
    {
        public long? Resolve(AmazonS3CompatibleCloudStorageAccount source, CloudStorageAccountModel destination,
            long? destMember, ResolutionContext context)
        {
            // The license flag is read from the mapping context on each call, so the same resolver
            // can give different quotas depending on how the mapping was started.
            var mapFromBackupClientLicense = context.ShouldMapFromBackupClientLicense();
            return CloudStorageAccountValueCalculator.GetQuotaInBytes(source, mapFromBackupClientLicense);
        }
    }
}
