/*
 * AutoMapper turns a ProductUpdate from the update server client into a ProductUpdateCache. It
 * renames the Product members to ProductUpdate members and stamps the time of the check.
 */
using ManagementServer.ApplicationUpdateServerClient;
using ManagementServer.Service.BLL.Models;

namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    using AutoMapper;
    using System;

    public class ProductUpdateProfile : Profile
    {
        public ProductUpdateProfile()
        {
            // The three Current members are ignored, so mapping onto an existing cache keeps their
            // values. LastCheckedForUpdate is not read from the source; it is set to
            // DateTime.UtcNow each time the map runs, so mapping the same ProductUpdate twice, a
            // minute apart, gives times a minute apart. Each ProductUpdate member comes from the
            // Product member with the same suffix, for example ProductUpdateVersion from
            // ProductVersion.
            CreateMap<ProductUpdate, ProductUpdateCache>()
                .ForMember(destinationMember => destinationMember.CurrentDatabaseSchemaVersionNumber, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.CurrentModifiedDate, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.CurrentVersionNumber, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.LastCheckedForUpdate,
                    memberOptions => memberOptions.MapFrom(sourceMember => DateTime.UtcNow))
                .ForMember(destinationMember => destinationMember.ProductUpdateCompanyName,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ProductCompanyName))
                .ForMember(destinationMember => destinationMember.ProductUpdateDownloadUrl,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ProductDownloadUrl))
                .ForMember(destinationMember => destinationMember.ProductUpdateInformationUrl,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ProductInformationUrl))
                .ForMember(destinationMember => destinationMember.ProductUpdateName,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ProductName))
                .ForMember(destinationMember => destinationMember.ProductUpdateReleasedDate,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ProductReleasedDate))
                .ForMember(destinationMember => destinationMember.ProductUpdateVersion,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ProductVersion));
        }
    }
}
