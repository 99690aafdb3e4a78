/*
 * AutoMapper maps a JobXmlLog, aliased RawJobLog, to the BLL JobLog, aliased EasyJobLog, and
 * validates against source members instead of destination members.
 */
using LogTransforms;
using EasyJobLog = ManagementServer.Service.BLL.JobLog;
using RawJobLog = LogTransforms.JobXmlLog;

namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    using AutoMapper;

    public class JobLogProfile : Profile
    {
        public JobLogProfile()
        {
            // MemberList.Source requires each source member to reach the destination. These four
            // are only exempt from that check, and they are still copied by name if a matching
            // destination member exists.
            CreateMap<RawJobLog, EasyJobLog>(MemberList.Source)
                .ForSourceMember(sourceMember => sourceMember.SummaryContent, memberOptions => memberOptions.DoNotValidate())
                .ForSourceMember(sourceMember => sourceMember.FileDetails, memberOptions => memberOptions.DoNotValidate())
                .ForSourceMember(sourceMember => sourceMember.HasFileLog, memberOptions => memberOptions.DoNotValidate())
                .ForSourceMember(sourceMember => sourceMember.FilesCount, memberOptions => memberOptions.DoNotValidate());
        }
    }
}
