/*
 * Maps the group database entity to JobAgentGroupViewModel, matching members only by name, with no
 * custom rules.
 */
using AutoMapper;

using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Models.Jobs;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class JobAgentGroupViewModelProfile : Profile
    {
        public JobAgentGroupViewModelProfile()
        {
            CreateMap<group, JobAgentGroupViewModel>();
        }
    }
}
