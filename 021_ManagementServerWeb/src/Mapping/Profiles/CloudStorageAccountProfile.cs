/*
 * Configures AutoMapper conversions from database cloud storage account rows to business-layer
 * account models, and from business-layer account computers to web-layer models. Explicit rules
 * cover the members named below, and an after-map action runs on each converted account.
 */
using AutoMapper;
using ManagementServer.Common;
using ManagementServer.Service.BLL.Models;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Mapping.Actions;
using CloudStorageAccount = ManagementServer.Service.BLL.Models.CloudStorageAccount;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class CloudStorageAccountProfile : Profile
    {
        public CloudStorageAccountProfile()
        {
            CreateMap<Database.Model.cloud_storage_account, CloudStorageAccount>()
                .ForMember(destinationMember => destinationMember.CpuUtilizationPercent, memberOptions => memberOptions.MapFrom(sourceMember => 100))
                .ForMember(destinationMember => destinationMember.UsedBytes, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UsedSpaceInBytes))
                .ForMember(destinationMember => destinationMember.ExpirationDate, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BackupClientLicenseExpirationDate))
                .AfterMap<SetStorageServerUserExistsAction>();

            // Has no member rules, so only members AutoMapper can match by name are copied.
            CreateMap<CloudStorageAccountComputer, Web.Common.Models.CloudStorageAccountComputers.CloudStorageAccountComputer>();
        }
    }
}
