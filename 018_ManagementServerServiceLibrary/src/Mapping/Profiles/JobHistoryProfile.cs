/*
 * Maps the agent's job_history row to the database model entity, and the agent's JobHistory to the
 * BLL type aliased as BllJobHistory, each in one direction only.
 */
using AutoMapper;
using ManagementServer.Service.Library.AgentService;
using BllJobHistory = ManagementServer.Service.BLL.JobHistory;

// ReSharper disable CheckNamespace

namespace ManagementServer.Service.Library.Mapping.Profiles
{
    public class JobHistoryProfile : Profile
    {
        public JobHistoryProfile()
        {
            CreateMap<job_history, Database.Model.job_history>();
            CreateMap<JobHistory, BllJobHistory>();
        }
    }
}
