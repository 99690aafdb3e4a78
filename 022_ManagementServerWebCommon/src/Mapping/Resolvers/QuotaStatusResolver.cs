/*
 * Supplies the nullable QuotaStatus for an S3-compatible cloud storage account model during
 * AutoMapper mapping, leaving the calculation to CloudStorageAccountValueCalculator.
 */
using AutoMapper;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Helpers;
using ManagementServer.Web.Common.Extensions;
using CloudStorageAccountModel = ManagementServer.Web.Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount;

namespace ManagementServer.Web.Common.Mapping.Resolvers
{
    public class QuotaStatusResolver : IValueResolver<AmazonS3CompatibleCloudStorageAccount, CloudStorageAccountModel, QuotaStatus?>
    {
        public QuotaStatus? Resolve(AmazonS3CompatibleCloudStorageAccount source, CloudStorageAccountModel destination,
            QuotaStatus? destMember, ResolutionContext context)
        {
            // The license flag is taken from the mapping context on each call, so the status
            // matches the quota figures that the other resolvers compute in the same mapping.
            var mapFromBackupClientLicense = context.ShouldMapFromBackupClientLicense();
            return CloudStorageAccountValueCalculator.GetQuotaStatus(source, mapFromBackupClientLicense);
        }
    }
}
