/*
 * Maps the agent database entity to JobAgentViewModel through AutoMapper's default name matching,
 * with no custom member rules.
 */
using AutoMapper;

using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Jobs;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class JobAgentViewModelProfile : Profile
    {
        public JobAgentViewModelProfile()
        {
            CreateMap<agent, JobAgentViewModel>();
        }
    }
}
