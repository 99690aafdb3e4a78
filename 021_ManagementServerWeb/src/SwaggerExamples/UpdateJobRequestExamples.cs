/*
 * Provides the named OpenAPI examples for the job update request, each one a different job shape
 * typed as IJob. Most are file backup requests that vary the schedule type, the email notification
 * settings or the retention type. The last few show the other job types with only a name set.
 * Because GetExamples is an iterator, the examples are created anew each time the sequence is
 * enumerated, in the order listed.
 */
using System.Collections.Generic;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Common.Models.Jobs.Schedules;
using ManagementServer.Web.Common.Models.Jobs.Settings;
using ManagementServer.Web.Swagger;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.SwaggerExamples
{
    public class UpdateJobRequestExamples : MultipleExamplesProvider<IJob>
    {
        public UpdateJobRequestExamples(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override IEnumerable<IOpenApiExample<IJob>> GetExamples()
        {
            // One date from the query-string values provider is shared by every scheduled example,
            // so they all show the same date value.
            var dateTime = SwaggerExampleQueryStringValuesProvider.DateTime;

            // With ScheduleType.None no date is passed, unlike the scheduled cases that follow.
            yield return new OpenApiExample<IJob>("File backup without a schedule", new UpdateFileBackupJobRequestExample(ApplicationBaseUrl, ScheduleType.None));
            yield return new OpenApiExample<IJob>("File backup with a one-time schedule", new UpdateFileBackupJobRequestExample(ApplicationBaseUrl, ScheduleType.OneTime, dateTime));
            yield return new OpenApiExample<IJob>("File backup with a minute and second intervaled schedule", new UpdateFileBackupJobRequestExample(ApplicationBaseUrl, ScheduleType.Minute, dateTime));
            yield return new OpenApiExample<IJob>("File backup with an hourly schedule", new UpdateFileBackupJobRequestExample(ApplicationBaseUrl, ScheduleType.Hourly, dateTime));
            yield return new OpenApiExample<IJob>("File backup with a daily schedule", new UpdateFileBackupJobRequestExample(ApplicationBaseUrl, ScheduleType.Daily, dateTime));
            yield return new OpenApiExample<IJob>("File backup with a weekly schedule", new UpdateFileBackupJobRequestExample(ApplicationBaseUrl, ScheduleType.Weekly, dateTime));
            yield return new OpenApiExample<IJob>("File backup with a monthly schedule", new UpdateFileBackupJobRequestExample(ApplicationBaseUrl, ScheduleType.Monthly, dateTime));
            // Named arguments set only the email options, and the two cases differ just in
            // emailAuthentication.
            yield return new OpenApiExample<IJob>("File backup with custom email server", new UpdateFileBackupJobRequestExample(ApplicationBaseUrl, ScheduleType.None, sendEmailNotification: true, customEmailServer: true, emailAuthentication: false));
            yield return new OpenApiExample<IJob>("File backup with custom email server with authentication", new UpdateFileBackupJobRequestExample(ApplicationBaseUrl, ScheduleType.None, sendEmailNotification: true, customEmailServer: true, emailAuthentication: true));

            // The retention cases use positional arguments with a null date and the cloud storage
            // device type, and differ only in the RetentionTypes value at the end.
            yield return new OpenApiExample<IJob>("File backup with daily retention", new UpdateFileBackupJobRequestExample(ApplicationBaseUrl, ScheduleType.None, null, true, false, false, false, false, false, false, false, DeviceType.CloudStorage, RetentionTypes.RetentionWithDays));
            yield return new OpenApiExample<IJob>("File backup with monthly retention", new UpdateFileBackupJobRequestExample(ApplicationBaseUrl, ScheduleType.None, null, true, false, false, false, false, false, false, false, DeviceType.CloudStorage, RetentionTypes.RetentionWithMonths));
            yield return new OpenApiExample<IJob>("File backup with yearly retention", new UpdateFileBackupJobRequestExample(ApplicationBaseUrl, ScheduleType.None, null, true, false, false, false, false, false, false, false, DeviceType.CloudStorage, RetentionTypes.RetentionWithYears));

            // These job types are shown with only JobName set in their initializers.
            yield return new OpenApiExample<IJob>("File restore", new FileRestoreJob { JobName = "job name" });
            yield return new OpenApiExample<IJob>("Image backup", new ImageBackupJob { JobName = "job name" });
            yield return new OpenApiExample<IJob>("Virtual machine file-level backup", new VirtualMachineFileLevelBackupJob { JobName = "job name" });
            yield return new OpenApiExample<IJob>("Virtual machine replication", new VirtualMachineReplicationBackupJob { JobName = "job name" });
        }
    }
}
