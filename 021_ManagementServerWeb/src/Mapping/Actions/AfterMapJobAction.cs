/*
 * Copies a mapped job's id into the PolicyId of every selection and of the device, settings and
 * schedule of the resulting backup policy, so all of its parts point at the same policy.
 */
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Models.Jobs;

namespace ManagementServer.Web.Mapping.Actions
{
    public class AfterMapJobAction :
        IMappingAction<Job, BackupPolicy2>
    {
        #region IMappingAction<Job,BackupPolicy2> Members

        public void Process(Job source, BackupPolicy2 destination, ResolutionContext context)
        {
            // With no JobId, every PolicyId is left as mapped.
            if (!source.JobId.HasValue)
            {
                return;
            }

            var jobId = source.JobId.Value;

            foreach (var selection in destination.Selections)
            {
                selection.PolicyId = jobId;
            }

            destination.Device.PolicyId = jobId;

            destination.Settings.PolicyId = jobId;

            destination.Schedule.PolicyId = jobId;
        }

        #endregion
    }
}
