/*
 * Builds the shared base view model and the About page model from the cached product update
 * record. Both maps derive update flags from the cache. The About map pulls in the base map's
 * rules through IncludeBase, so any change to the base configuration also affects About pages.
 */
using AutoMapper;
using ManagementServer.Service.BLL.Models;
using ManagementServer.Web.Models;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class ProductUpdateProfile: Profile
    {
        public ProductUpdateProfile() 
        {
            // Layout and user members are ignored because the cache has no source for them, which
            // keeps AutoMapper's configuration validation from reporting them as unmapped. The
            // notification shows only when an update name is present, the remind-me time is unset
            // or already past, and any skipped version is lower than the update version. For
            // example, with SkipVersion equal to ProductUpdateVersion, the check fails and the
            // notification stays hidden.
            CreateMap<ProductUpdateCache, BaseViewModel>()
                .ForMember(destinationMember => destinationMember.BaseURL, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.Culture, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.DateTimeFormat, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.DisplayProductUpdateNotification, memberOptions => memberOptions.MapFrom(sourceMember => !System.String.IsNullOrEmpty(sourceMember.ProductUpdateName) && ((sourceMember.ProductUpdateRemindMeAfter == null) || (sourceMember.ProductUpdateRemindMeAfter < System.DateTime.UtcNow)) && ((sourceMember.ProductUpdateSkipVersion == null) || (sourceMember.ProductUpdateSkipVersion < sourceMember.ProductUpdateVersion))))
                .ForMember(destinationMember => destinationMember.IsAdministrator, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.KendoUIRelativeContentPath, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.PopulatedProductUpdateProperties, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.Root, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.TimeZone, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.TwoLetterISOLanguageName, memberOptions => memberOptions.Ignore())
            ;

            // IsProductUpdateAvailable needs only a non-empty update name, so the About page can
            // report an update even while the reminder or skip rules hide the notification.
            CreateMap<ProductUpdateCache, AboutViewModel>()
                .IncludeBase<ProductUpdateCache, BaseViewModel>()

                .ForMember(destinationMember => destinationMember.IsProductUpdateAvailable, memberOptions => memberOptions.MapFrom(sourceMember => !System.String.IsNullOrEmpty(sourceMember.ProductUpdateName)))
            ;
        }    
    }

}
