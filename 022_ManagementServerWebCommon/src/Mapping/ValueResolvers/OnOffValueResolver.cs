namespace ManagementServer.Web.Common.Mapping.ValueResolvers
{
    using AutoMapper;
    using ManagementServer.Web.Common.Models.Jobs;

    /// <summary>
    /// Shows a recorded job log flag as "On" or "Off"; an unrecorded one as nothing.
    /// </summary>
    public class OnOffValueResolver : IMemberValueResolver<ManagementServer.Service.BLL.JobLog, JobLogViewModel, bool?, string>
    {
        public string Resolve(ManagementServer.Service.BLL.JobLog source, JobLogViewModel destination, bool? sourceMember, string destMember, ResolutionContext context)
        {
            if (!sourceMember.HasValue)
            {
                return null;
            }

            return sourceMember.Value ? "On" : "Off";
        }
    }
}
