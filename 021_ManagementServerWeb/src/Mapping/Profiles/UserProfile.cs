/*
 * Maps the database user entity to the web User model and back with AutoMapper. Reads never expose
 * a password and load storage servers and groups only on request. Writes leave those relations
 * alone and replace the stored password only when one is sent.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.Mapping.Converters;
using ManagementServer.Web.Mapping.Resolvers;
using ModelUser = ManagementServer.Database.Model.user;
using ModelStorageServer = ManagementServer.Database.Model.AmazonS3CompatibleStorageServer;
using ModelGroup = ManagementServer.Database.Model.group;
using User = ManagementServer.Web.Common.Models.User;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class UserProfile : Profile
    {
        public UserProfile()
        {
            // Password is set to null, so the stored value never reaches the web model.
            CreateMap<ModelUser, User>()
                .ForMember(destinationMember => destinationMember.Password,
                    memberOptions => memberOptions.MapFrom(sourceMember => (string) null))
                .ForMember(destinationMember => destinationMember.Comments,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Comment))
                .ForMember(destinationMember => destinationMember.AmazonS3CompatibleStorageServers,
                    memberOptions =>
                    {
                        memberOptions.MapFrom(sourceMember => sourceMember.AmazonS3CompatibleStorageServers);
                        // With ProjectTo, this collection is left out unless it is named among the
                        // members to expand, so default queries skip it.
                        memberOptions.ExplicitExpansion();
                    })
                .ForMember(destinationMember => destinationMember.Groups, memberOptions =>
                {
                    memberOptions.MapFrom(sourceMember => sourceMember.groups);
                    memberOptions.ExplicitExpansion();
                })
                ;
            // Groups and storage servers are ignored, so mapping a User onto an existing entity
            // leaves those relations unchanged.
            CreateMap<User, ModelUser>()
                .ForMember(destinationMember => destinationMember.groups, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.AmazonS3CompatibleStorageServers,
                    memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.UserPassword,
                    memberOptions =>
                    {
                        // A null Password, which every read produces, keeps the current
                        // UserPassword instead of clearing it.
                        memberOptions.PreCondition(sourceMember => sourceMember.Password != null);
                        // The plain password goes through PasswordHasherResolver, and its result
                        // is stored.
                        memberOptions.ConvertUsing(new PasswordHasherResolver(), sourceMember => sourceMember.Password);
                    })
                .ForMember(destinationMember => destinationMember.Comment,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Comments));
        }
    }
}
