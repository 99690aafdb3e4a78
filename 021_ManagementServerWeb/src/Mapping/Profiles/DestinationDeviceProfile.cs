/*
 * Defines two-way AutoMapper conversion between DestinationDevice and BackupPolicyDevice. The path
 * is named Path on one side and DevicePath on the other, and all other members match by name.
 */
using AutoMapper;

using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Models.Jobs;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class DestinationDeviceProfile : Profile
    {
        public DestinationDeviceProfile()
        {
            // MemberList.Source makes validation check that every DestinationDevice member is
            // used, rather than every BackupPolicyDevice member.
            CreateMap<DestinationDevice, BackupPolicyDevice>(MemberList.Source)
                .ForMember(destinationMember => destinationMember.DevicePath,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Path));

            CreateMap<BackupPolicyDevice, DestinationDevice>()
                .ForMember(destinationMember => destinationMember.Path,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.DevicePath));
        }
    }
}
