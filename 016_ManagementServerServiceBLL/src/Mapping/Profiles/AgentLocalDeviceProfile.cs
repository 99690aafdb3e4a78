/*
 * Maps an agent's local device between its business model and its database entity in both
 * directions, with the same key renaming and the same ignored Agent and Created members as the
 * other device profiles. On the way to the database, EncryptionKey and Password are passed through
 * a DecryptedStringResolver converter instead of being copied as they are.
 */
using AutoMapper;
using ManagementServer.Common;
using ManagementServer.Database.Model.Mapping.Resolvers;

namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    public class AgentLocalDeviceProfile : Profile
    {
        public AgentLocalDeviceProfile()
        {
            CreateMap<Models.Agent.Devices.AgentLocalDevice, Database.Model.AgentLocalDevice>()
                .ForMember(destinationMember => destinationMember.AgentLocalDeviceId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AgentDeviceId))
                .ForMember(destinationMember => destinationMember.Agent, memberOptions => memberOptions.Ignore()) // To avoid infinite recursion
                .ForMember(destinationMember => destinationMember.Created, memberOptions => memberOptions.Ignore()) // Handled by DbContext value generator
                .ForMember(destinationMember => destinationMember.EncryptionKey, memberOptions => memberOptions.ConvertUsing(new DecryptedStringResolver(), sourceMember => sourceMember.EncryptionKey))
                .ForMember(destinationMember => destinationMember.Password, memberOptions => memberOptions.ConvertUsing(new DecryptedStringResolver(), sourceMember => sourceMember.Password));

            // The read map sets no converter for EncryptionKey or Password, so they are copied by
            // matching name. IsDeleted is true only when the row's status is DeleteDevicePending.
            CreateMap<Database.Model.AgentLocalDevice, Models.Agent.Devices.AgentLocalDevice>()
                .ForMember(destinationMember => destinationMember.AgentDeviceId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AgentLocalDeviceId))
                .ForMember(destinationMember => destinationMember.IsDeleted, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.DeviceStatusType == DeviceStatusType.DeleteDevicePending));
        }
    }
}
