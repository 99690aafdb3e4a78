/*
 * Defines the AutoMapper mappings between user view models and the shared user models. Creating a
 * user flattens the selected groups and storage servers in the view model into id lists for the
 * request. Reading a user copies the user into its view model and keeps its loaded name
 * separately.
 */
using AutoMapper;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Users;
using ManagementServer.Web.Razor.Models.Users;
using System.Linq;

using CreateUserViewModel = ManagementServer.Web.Razor.Models.Users.CreateUserViewModel;
using UserViewModel = ManagementServer.Web.Razor.Models.Users.UserViewModel;
namespace ManagementServer.Web.Razor.Mapping.Profiles
{
    public class UserProfile : Profile
    {
        public UserProfile()
        {
            // With MemberList.Destination, configuration validation requires every member of
            // CreateUserRequest to be mapped. Each selection collection is reduced to its ids.
            // When CreateStorageServerGroupForUser is true, the request carries
            // NewStorageServerGroup; otherwise it carries the selected StorageServerGroup.
            CreateMap<CreateUserViewModel, CreateUserRequest>(MemberList.Destination)
                .ForMember(destinationMember => destinationMember.GroupIds, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Groups.Select(x => x.GroupId)))
                .ForMember(destinationMember => destinationMember.StorageServerGroupIds, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.StorageServerGroups.Select(x => x.GroupId)))
                .ForMember(destinationMember => destinationMember.AmazonS3CompatibleStorageServerIds, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AmazonS3CompatibleStorageServers.Select(x => x.StorageServerId)))
                .ForMember(destinationMember => destinationMember.StorageServerGroup, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.CreateStorageServerGroupForUser ? sourceMember.NewStorageServerGroup : sourceMember.StorageServerGroup));

            // OriginalUserName takes the value of UserName at mapping time. This keeps the loaded
            // name even after the editable UserName changes.
            CreateMap<User, UserViewModel>(MemberList.Destination)
                .ForMember(destinationMember => destinationMember.OriginalUserName, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UserName));
        }
    }
}
