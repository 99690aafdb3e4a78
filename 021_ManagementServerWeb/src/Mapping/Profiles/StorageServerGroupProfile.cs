/*
 * Registers AutoMapper maps between the service-layer Group, the web StorageServerGroup and the
 * view models built from it. Group and StorageServerGroup map both ways through the same resolver
 * types for status, quota setting and the three quota actions. The edit view model holds those
 * values in Id-suffixed members that are copied straight across in each direction. Members that
 * exist on only one side are marked ignored, which keeps AutoMapper configuration validation from
 * reporting them as unmapped.
 */
using System.Web;
using AutoMapper;
using Humanizer;
using ManagementServer.BackupServerClient.WebApplication.Models;
using ManagementServer.Service.BLL.Models;
using ManagementServer.Web.Models.Billing;
using ManagementServer.Web.Mapping.Resolvers;
using ManagementServer.Web.Models.StorageServer;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class StorageServerGroupProfile : Profile
    {
        public StorageServerGroupProfile()
        {
            // Users and Invoices are ignored, so the mapped object keeps whatever values
            // StorageServerGroup sets on construction. UsedGigabytes becomes 0 when UsedBytes is
            // null. Otherwise Humanizer converts the bytes with 1024-based units, so 2147483648
            // bytes gives 2.0.
            CreateMap<Group, StorageServerGroup>()
                .ForMember(destinationMember => destinationMember.Status, memberOptions => memberOptions.MapFrom<GroupStatusResolver>())
                .ForMember(destinationMember => destinationMember.QuotaSetting, memberOptions => memberOptions.MapFrom<GroupQuotaSettingResolver>())
                .ForMember(destinationMember => destinationMember.QuotaInMegabytes, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.QuotaMegs))
                .ForMember(destinationMember => destinationMember.NearQuotaAction, memberOptions => memberOptions.MapFrom<NearQuotaActionResolver>())
                .ForMember(destinationMember => destinationMember.AtQuotaAction, memberOptions => memberOptions.MapFrom<AtQuotaActionResolver>())
                .ForMember(destinationMember => destinationMember.OverQuotaAction, memberOptions => memberOptions.MapFrom<OverQuotaActionResolver>())
                .ForMember(destinationMember => destinationMember.UsedGigabytes, memberOptions => memberOptions.MapFrom(x => x.UsedBytes.HasValue ? x.UsedBytes.Value.Bytes().Gigabytes : 0))
                .ForMember(destinationMember => destinationMember.Users, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.Invoices, memberOptions => memberOptions.Ignore());

            // The resolver types are the same as in the forward map, so each one must implement a
            // resolver for both source types. RedundantFileListPath and LicenseId are ignored, so
            // they keep their defaults, or the existing values when mapping onto an existing
            // Group.
            CreateMap<StorageServerGroup, Group>()
                .ForMember(destinationMember => destinationMember.Status, memberOptions => memberOptions.MapFrom<GroupStatusResolver>())
                .ForMember(destinationMember => destinationMember.QuotaSetting, memberOptions => memberOptions.MapFrom<GroupQuotaSettingResolver>())
                .ForMember(destinationMember => destinationMember.QuotaMegs, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.QuotaInMegabytes))
                .ForMember(destinationMember => destinationMember.NearQuotaAction, memberOptions => memberOptions.MapFrom<NearQuotaActionResolver>())
                .ForMember(destinationMember => destinationMember.AtQuotaAction, memberOptions => memberOptions.MapFrom<AtQuotaActionResolver>())
                .ForMember(destinationMember => destinationMember.OverQuotaAction, memberOptions => memberOptions.MapFrom<OverQuotaActionResolver>())
                .ForMember(destinationMember => destinationMember.RedundantFileListPath, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.LicenseId, memberOptions => memberOptions.Ignore());

            // Convention-only map; every view model member is filled from the StorageServerGroup
            // property with the matching name.
            CreateMap<StorageServerGroup, ViewStorageServerGroupViewModel>();

            // Each Id-suffixed member takes the value of the like-named property without its
            // suffix, so the edit form can bind them as selection values.
            CreateMap<StorageServerGroup, EditStorageServerGroupViewModel>()
                .ForMember(destinationMember => destinationMember.StatusId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Status))
                .ForMember(destinationMember => destinationMember.QuotaSettingId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.QuotaSetting))
                .ForMember(destinationMember => destinationMember.NearQuotaActionId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.NearQuotaAction))
                .ForMember(destinationMember => destinationMember.AtQuotaActionId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AtQuotaAction))
                .ForMember(destinationMember => destinationMember.OverQuotaActionId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.OverQuotaAction));

            // Convention-only maps: members are matched by name with no custom rules.
            CreateMap<StorageServerGroup, StorageServerGroupBillingDetailsViewModel>();

            CreateMap<StorageServerGroup, CreateInvoiceViewModel>();

            // Reverses the edit map so posted Id values flow back into Status, QuotaSetting and
            // the three quota actions. All other members are matched by name.
            CreateMap<EditStorageServerGroupViewModel, StorageServerGroup>()
                .ForMember(destinationMember => destinationMember.Status, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.StatusId))
                .ForMember(destinationMember => destinationMember.QuotaSetting, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.QuotaSettingId))
                .ForMember(destinationMember => destinationMember.NearQuotaAction, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.NearQuotaActionId))
                .ForMember(destinationMember => destinationMember.AtQuotaAction, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AtQuotaActionId))
                .ForMember(destinationMember => destinationMember.OverQuotaAction, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.OverQuotaActionId));

        }
    }
}
