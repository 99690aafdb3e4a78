namespace ManagementServer.Web.Mapping.ValueResolvers
{
    using AutoMapper;
    using ManagementServer.Service.BLL;
    using Models.Jobs;

    /// <summary>
    /// Resolver for True/False => On/Off
    /// </summary>
    internal class OnOffValueResolver : IMemberValueResolver<JobLog, JobLogViewModel, bool?, string>
    {
        /// <summary>
        /// Converts the source member value to its On/Off display text
        /// </summary>
        /// <param name="source">Source object</param>
        /// <param name="destination">Destination object</param>
        /// <param name="sourceMember">Value of the source member</param>
        /// <param name="destMember">Current value of the destination member</param>
        /// <param name="context">Resolution context</param>
        /// <returns>On/Off string, or null when there is no value</returns>
        public string Resolve(JobLog source, JobLogViewModel destination, bool? sourceMember, string destMember, ResolutionContext context)
        {
            // A null source means no setting was recorded, so the destination gets null and the
            // page shows no text rather than "Off".
            if (!sourceMember.HasValue)
            {
                return null;
            }

            // Only a recorded false maps to "Off"; a recorded true falls through to "On".
            if (!sourceMember.Value)
            {
                return "Off";
            }

            return "On";
        }
    }
}
