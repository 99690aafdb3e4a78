/*
 * AutoMapper maps jobs into backup policy models. It adds identity maps so that BackupPolicy2 and
 * BackupPolicySetting2 can be copied onto new or existing instances. Each map here validates
 * source members rather than destination members.
 */
using ManagementServer.Service.BLL.Mapping.Injections;
using ManagementServer.Service.BLL.Models.BackupPolicies;
using ManagementServer.Service.BLL.Jobs;
using ManagementServer.Service.BLL.Models.Operations;

namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    using AutoMapper;
    using AutoMapper.Mappers;
    using System;

    public class JobProfile : Profile
    {
        public JobProfile()
        {
            // PolicyId takes JobId and PolicyName takes Name, while PolicyDescription is always an
            // empty string.
            CreateMap<ManagementServer.Service.BLL.Jobs.BackupJob, BackupPolicyBasicData>(MemberList.Source)
                .ForMember(destinationMember => destinationMember.PolicyId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.JobId))
                .ForMember(destinationMember => destinationMember.PolicyName, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Name))
                .ForMember(destinationMember => destinationMember.PolicyDescription, memberOptions => memberOptions.MapFrom(sourceMember => String.Empty))
                ;

            // Same-type maps copy every member onto another instance of that type.
            CreateMap<BackupPolicy2, BackupPolicy2>(MemberList.Source);

            CreateMap<BackupPolicySetting2, BackupPolicySetting2>(MemberList.Source);

            // Include adds the BackupPolicy2 identity map as a derived map, so a source that is
            // itself a BackupPolicy2 uses that map. BasicData is built by mapping the whole source
            // object, so a BackupJob source goes through the first map in this constructor.
            CreateMap<ManagementServer.Service.BLL.Jobs.Job, BackupPolicy2>(MemberList.Source)
                .Include<BackupPolicy2, BackupPolicy2>()
                .ForMember(destinationMember => destinationMember.BasicData, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember))
                ;
        }
    }
}
