/*
 * Converts a web job model into a service restore job by handing FileRestoreJob to the mapper's
 * FileRestoreJob to RestorePolicy map.
 */
using System;
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Jobs;
using ManagementServer.Web.Common.Models.Jobs;
using Job = ManagementServer.Web.Common.Models.Jobs.Job;

namespace ManagementServer.Web.Mapping.Converters
{
    public class  RestoreJobConverter : ITypeConverter<Job, ManagementServer.Service.BLL.Jobs.RestoreJob>
    {
        public RestoreJob Convert(Job source, RestoreJob destination, ResolutionContext context)
        {
            // The existing destination is not used; a new object always comes back from the inner
            // map.
            if (source is FileRestoreJob fileRestoreJob)
            {
                return context.Mapper.Map<FileRestoreJob, RestorePolicy>(fileRestoreJob);
            }

            // Any other job type throws, with the runtime type name as the message.
            throw new NotImplementedException(source.GetType().ToString());
        }
    }
}
