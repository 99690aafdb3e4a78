/*
 * Builds the About view model from cached product update data, deciding whether an update exists
 * and whether to show its notification.
 */
namespace ManagementServer.Web.Common.Mapping.Profiles
{
    using AutoMapper;
    using ManagementServer.Service.BLL.Models;
    using ManagementServer.Web.Common.Models;
    using System;

    public class ProductUpdateProfile : Profile
    {
        public ProductUpdateProfile()
        {
            // A notification is shown only if an update name exists, any remind-me time has
            // passed, and the update version is newer than any skipped one. For example, with a
            // name set, a null remind time and a null skip version, it is true; with a remind time
            // still in the future, it is false. DateTime.UtcNow is read at each mapping, so the
            // same cache can give different results over time.
            this.CreateMap<ProductUpdateCache, AboutViewModel>()
                .ForMember(
                    destinationMember => destinationMember.DisplayProductUpdateNotification,
                    memberOptions => memberOptions.MapFrom(sourceMember => !string.IsNullOrEmpty(sourceMember.ProductUpdateName) 
                            && (sourceMember.ProductUpdateRemindMeAfter == default(DateTime?) || sourceMember.ProductUpdateRemindMeAfter < DateTime.UtcNow)
                            && (sourceMember.ProductUpdateSkipVersion == null || sourceMember.ProductUpdateSkipVersion < sourceMember.ProductUpdateVersion)))
                .ForMember(
                    destinationMember => destinationMember.IsProductUpdateAvailable,
                    memberOptions => memberOptions.MapFrom(sourceMember => !string.IsNullOrEmpty(sourceMember.ProductUpdateName)));
        }
    }
}
