namespace ManagementServer.Web.Mapping.Profiles
{
    using AutoMapper;
    using ManagementServer.BackupServerClient.WebApplication.Models;
    using ManagementServer.Service.BLL.Models;

    /// <summary>
    /// AutoMapper profile for the <see cref="StorageServerUser"/> class.
    /// </summary>
    public class StorageServerUserProfile : Profile
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StorageServerUserProfile"/> class.
        /// </summary>
        public StorageServerUserProfile()
        {
            // UsedDiskBytes and NumComputers are renamed explicitly because their names differ
            // from the destination members, so AutoMapper could not match them by name. All other
            // members rely on matching names, and validation checks every destination member.
            CreateMap<User, StorageServerUser>()
                .ForMember(destinationMember => destinationMember.UsedBytes, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UsedDiskBytes))
                .ForMember(destinationMember => destinationMember.NumberOfComputers, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.NumComputers));
        }
    }
}
