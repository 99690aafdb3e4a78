/*
 * Converts agent device data between service models and their view models in both directions.
 * RegisterMappings registers maps on the static Mapper for saving: each concrete view model maps
 * to its model, with passwords and secret keys encrypted, and an interface-level map picks the
 * concrete map from the runtime type. MapDevices and MapDevice go the other way through a new
 * mapping engine per call, built by CreateDeviceMappings. That engine constructs each view model
 * with the owning agent view model and decrypts its secrets. UpdateModel in
 * EditableAgentDeviceViewModel calls the static Mapper, so it depends on RegisterMappings having
 * run.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AutoMapper;
using AutoMapper.Mappers;
using Encryption;
using ManagementServer.Common;
using ManagementServer.Common.Extensions;
using ManagementServer.Helpers;
using ManagementServer.ManagementService;
using ManagementServer.ViewModel.AgentsAndGroups;

namespace ManagementServer.ViewModel.Device
{
    public static class AgentDeviceViewModelHelper
    {
        /// <summary>
        /// Maps are added to the static Mapper, and AssertConfigurationIsValid at the end checks
        /// all of them. In the first map, SpecifyCredentials is the inverse of
        /// WindowsAuthentication: a view model with WindowsAuthentication true yields
        /// SpecifyCredentials false.
        /// </summary>
        public static void RegisterMappings()
        {
            // Model <-> Collection
            Mapper.CreateMap<AgentXspDeviceViewModel, AgentXspDevice>()
                .ForMember(destinationMember => destinationMember.SpecifyCredentials, memberOptions => memberOptions.MapFrom(sourceMember => !sourceMember.WindowsAuthentication))
                .ForMember(destinationMember => destinationMember.Password, memberOptions => memberOptions.MapFrom(sourceMember => EncryptionUtility.Encrypt(sourceMember.Password)))
                .ForMember(destinationMember => destinationMember.SecretKey, memberOptions => memberOptions.MapFrom(sourceMember => EncryptionUtility.Encrypt(sourceMember.SecretKey)))
                .IgnoreAllNonExisting();

            // Network devices encrypt only the password; the Amazon S3, FTP and system maps below
            // copy members by name with no conversion.
            Mapper.CreateMap<AgentNetworkDeviceViewModel, AgentNetworkDevice>()
                .ForMember(destinationMember => destinationMember.Password, memberOptions => memberOptions.MapFrom(sourceMember => EncryptionUtility.Encrypt(sourceMember.Password)))
                .IgnoreAllNonExisting();

            Mapper.CreateMap<AgentAmazonS3DeviceViewModel, AgentAmazonS3Device>()
                .IgnoreAllNonExisting();

            Mapper.CreateMap<AgentFtpDeviceViewModel, AgentFtpDevice>()
                .IgnoreAllNonExisting();

            Mapper.CreateMap<AgentSystemDeviceViewModel, AgentSystemDevice>()
                .IgnoreAllNonExisting();

            // Lets a caller map an IAgentDeviceViewModel without knowing its concrete type:
            // ConstructUsing tests the runtime type and hands off to the concrete map above, so
            // that map's encryption rules apply.
            Mapper.CreateMap<IAgentDeviceViewModel, AgentDevice>()
                .ConstructUsing(source =>
                    {
                        if (source is AgentXspDeviceViewModel) return Mapper.Map<AgentXspDeviceViewModel, AgentXspDevice>(source as AgentXspDeviceViewModel);
                        if (source is AgentAmazonS3DeviceViewModel) return Mapper.Map<AgentAmazonS3DeviceViewModel, AgentAmazonS3Device>(source as AgentAmazonS3DeviceViewModel);
                        if (source is AgentFtpDeviceViewModel) return Mapper.Map<AgentFtpDeviceViewModel, AgentFtpDevice>(source as AgentFtpDeviceViewModel);
                        if (source is AgentSystemDeviceViewModel) return Mapper.Map<AgentSystemDeviceViewModel, AgentSystemDevice>(source as AgentSystemDeviceViewModel);
                        if (source is AgentNetworkDeviceViewModel) return Mapper.Map<AgentNetworkDeviceViewModel, AgentNetworkDevice>(source as AgentNetworkDeviceViewModel);
                        // Reached for any view model type not tested above, so a new device kind
                        // needs both its own map and a branch here.
                        throw new NotSupportedException("Device: " + source.GetType());
                    })
                .IgnoreAllNonExisting();

            // Collection <-> Model
            Mapper.CreateMap<AgentDevice, IAgentDeviceViewModel>()
                .IgnoreAllNonExisting();

            // Throws when registration runs if any map above leaves a destination member unmapped,
            // so configuration errors appear before the first save.
            Mapper.AssertConfigurationIsValid();
        }

        /// <summary>
        /// Every element goes through the AgentDevice-to-interface map, so each result is the
        /// concrete view model for its device kind, built with agent.
        /// </summary>
        public static IEnumerable<IAgentDeviceViewModel> MapDevices(AgentViewModel agent, IEnumerable<AgentDevice> devices)
        {
            var mapper = CreateDeviceMappings(agent);

            return mapper.Map<IEnumerable<AgentDevice>, IEnumerable<IAgentDeviceViewModel>>(devices);
        }

        /// <summary>
        /// Maps into the existing destination object; Save in EditableAgentDeviceViewModel uses
        /// this to refresh itself from the server's reply.
        /// </summary>
        public static void MapDevice(AgentViewModel agent, AgentDevice device, IAgentDeviceViewModel destination)
        {
            var mapper = CreateDeviceMappings(agent);

            mapper.Map(device, destination);
        }

        /// <summary>
        /// The ConstructUsing lambdas capture agentViewModel, so each call builds its own
        /// Configuration and MappingEngine. Every view model created through the returned engine
        /// belongs to that agent.
        /// </summary>
        private static MappingEngine CreateDeviceMappings(AgentViewModel agentViewModel)
        {
            var mapperConfiguration = new Configuration(new TypeMapFactory(), MapperRegistry.AllMappers());

            // The engine is created before any map is added because the dispatch lambda below
            // captures it; that lambda runs only later, once all maps exist.
            var mapper = new MappingEngine(mapperConfiguration);

            // Password and ConfirmPassword both take the decrypted stored password, so the two
            // fields start out equal; SecretKey is decrypted to match its encryption in
            // RegisterMappings.
            mapperConfiguration.CreateMap<AgentXspDevice, AgentXspDeviceViewModel>()
                .ConstructUsing(ctor => new AgentXspDeviceViewModel(agentViewModel))
                .ForMember(destinationMember => destinationMember.Password, memberOptions => memberOptions.MapFrom(sourceMember => EncryptionUtility.Decrypt(sourceMember.Password)))
                .ForMember(destinationMember => destinationMember.ConfirmPassword, memberOptions => memberOptions.MapFrom(sourceMember => EncryptionUtility.Decrypt(sourceMember.Password)))
                .ForMember(destinationMember => destinationMember.SecretKey, memberOptions => memberOptions.MapFrom(sourceMember => EncryptionUtility.Decrypt(sourceMember.SecretKey)));

            // Only the password is decrypted, matching the single encrypted member in the network
            // map in RegisterMappings.
            mapperConfiguration.CreateMap<AgentNetworkDevice, AgentNetworkDeviceViewModel>()
                .ConstructUsing(ctor => new AgentNetworkDeviceViewModel(agentViewModel))
                .ForMember(destinationMember => destinationMember.Password, memberOptions => memberOptions.MapFrom(sourceMember => EncryptionUtility.Decrypt(sourceMember.Password)));

            mapperConfiguration.CreateMap<AgentAmazonS3Device, AgentAmazonS3DeviceViewModel>()
                .ConstructUsing(ctor => new AgentAmazonS3DeviceViewModel(agentViewModel));

            mapperConfiguration.CreateMap<AgentFtpDevice, AgentFtpDeviceViewModel>()
                .ConstructUsing(ctor => new AgentFtpDeviceViewModel(agentViewModel));

            mapperConfiguration.CreateMap<AgentSystemDevice, AgentSystemDeviceViewModel>()
                .ConstructUsing(ctor => new AgentSystemDeviceViewModel(agentViewModel));

            // Dispatches on the service model's runtime type to the concrete maps above through
            // the captured engine; a type not listed throws.
            mapperConfiguration.CreateMap<AgentDevice, IAgentDeviceViewModel>()
                .ConstructUsing(source =>
                {
                    if (source is AgentXspDevice) return mapper.Map<AgentXspDevice, AgentXspDeviceViewModel>(source as AgentXspDevice);
                    if (source is AgentAmazonS3Device) return mapper.Map<AgentAmazonS3Device, AgentAmazonS3DeviceViewModel>(source as AgentAmazonS3Device);
                    if (source is AgentFtpDevice) return mapper.Map<AgentFtpDevice, AgentFtpDeviceViewModel>(source as AgentFtpDevice);
                    if (source is AgentSystemDevice) return mapper.Map<AgentSystemDevice, AgentSystemDeviceViewModel>(source as AgentSystemDevice);
                    if (source is AgentNetworkDevice) return mapper.Map<AgentNetworkDevice, AgentNetworkDeviceViewModel>(source as AgentNetworkDevice);
                    throw new NotSupportedException("Device: " + source.GetType());
                });

            return mapper;
        }
    }
}
