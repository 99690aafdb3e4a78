/*
 * Declares AutoMapper maps that carry storage group data between the ObnoLor API Group model and
 * the console's StorageServerGroup model in both directions. It also maps StorageServerGroup to
 * the view, edit, billing and invoice models, and the edit model back. Status, quota setting and
 * the three quota actions go through resolver classes; other members are converted, renamed,
 * ignored or matched by name. The maps apply only once the profile is added to an AutoMapper
 * configuration.
 */
using System;
using System.Linq;
using AutoMapper;
using Humanizer;
using ManagementServer.BackupServerClient.WebApplication.Models;
using ManagementServer.Common;
using ManagementServer.Service.BLL.Models;
using ManagementServer.Web.Common.Mapping.Resolvers;
using ManagementServer.Web.Common.ViewModels.StorageServer;
using GroupStatus = ManagementServer.Common.GroupStatus;

namespace ManagementServer.Web.Common.Mapping.Profiles
{
    public class StorageServerGroupProfile : Profile
    {
        /// <summary>
        /// Each resolver type here is used in both maps, so it must resolve values for Group to
        /// StorageServerGroup and for the reverse. UsedGigabytes is 0 when UsedBytes is null;
        /// otherwise Humanizer converts with a 1024 base, so 1073741824 bytes gives 1.0. Users,
        /// Invoices, RedundantFileListPath and LicenseId are ignored, so they keep the
        /// destination's value and configuration validation does not flag them.
        /// </summary>
        public StorageServerGroupProfile()
        {
            // Map from ObnoLor API server model to MSP console Group object
            CreateMap<Group, StorageServerGroup>()
                .ForMember(destinationMember => destinationMember.Status, memberOptions => memberOptions.MapFrom<GroupStatusResolver>())
                .ForMember(destinationMember => destinationMember.QuotaSetting, memberOptions => memberOptions.MapFrom<GroupQuotaSettingResolver>())
                .ForMember(destinationMember => destinationMember.QuotaInMegabytes, memberOptions => memberOptions.MapFrom(sourceMember => (long)sourceMember.QuotaMegs))
                .ForMember(destinationMember => destinationMember.NearQuotaAction, memberOptions => memberOptions.MapFrom<NearQuotaActionResolver>())
                .ForMember(destinationMember => destinationMember.AtQuotaAction, memberOptions => memberOptions.MapFrom<AtQuotaActionResolver>())
                .ForMember(destinationMember => destinationMember.OverQuotaAction, memberOptions => memberOptions.MapFrom<OverQuotaActionResolver>())
                .ForMember(destinationMember => destinationMember.UsedGigabytes, memberOptions => memberOptions.MapFrom(x => !x.UsedBytes.HasValue ? 0d : x.UsedBytes.Value.Bytes().Gigabytes))
                .ForMember(destinationMember => destinationMember.Users, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.Invoices, memberOptions => memberOptions.Ignore());

            // Map from MSP Console model to ObnoLor API server form object
            CreateMap<StorageServerGroup, Group>()
                .ForMember(destinationMember => destinationMember.Status, memberOptions => memberOptions.MapFrom<GroupStatusResolver>())
                .ForMember(destinationMember => destinationMember.QuotaSetting, memberOptions => memberOptions.MapFrom<GroupQuotaSettingResolver>())
                .ForMember(destinationMember => destinationMember.QuotaMegs, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.QuotaInMegabytes))
                .ForMember(destinationMember => destinationMember.NearQuotaAction, memberOptions => memberOptions.MapFrom<NearQuotaActionResolver>())
                .ForMember(destinationMember => destinationMember.AtQuotaAction, memberOptions => memberOptions.MapFrom<AtQuotaActionResolver>())
                .ForMember(destinationMember => destinationMember.OverQuotaAction, memberOptions => memberOptions.MapFrom<OverQuotaActionResolver>())
                .ForMember(destinationMember => destinationMember.RedundantFileListPath, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.LicenseId, memberOptions => memberOptions.Ignore());

            // These maps match purely by member name, so renaming a StorageServerGroup property
            // leaves the view model member unset unless configuration validation catches it.
            CreateMap<StorageServerGroup, ViewStorageServerGroupViewModel>();
            CreateMap<StorageServerGroup, EditStorageServerGroupViewModel>();
            CreateMap<StorageServerGroup, Models.Billing.StorageServerGroupBillingDetailsViewModel>();
            CreateMap<StorageServerGroup, Models.Billing.CreateInvoiceViewModel>();
            // The edit form maps back by name only; members the edit model lacks keep the
            // destination's value when mapping onto an existing object.
            CreateMap<EditStorageServerGroupViewModel, StorageServerGroup>();
        }
    }
}
