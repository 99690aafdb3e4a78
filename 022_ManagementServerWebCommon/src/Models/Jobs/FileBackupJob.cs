/*
 * File backup job model and its FluentValidation validator. The validator hands the job helper to
 * the nested destination and settings validators and requires all three of destination, settings
 * and schedule. The schedule, being polymorphic, is checked by a validator Schedule.GetValidator
 * picks for the value at run time, and the failures it returns are copied into this job's result
 * under the schedule's path.
 */
using FluentValidation;
using ManagementServer.Web.Common.Helpers;
using ManagementServer.Web.Common.Models.Jobs.Schedules;
using ManagementServer.Web.Common.Models.Jobs.Settings;
using ManagementServer.Web.Common.Providers;

namespace ManagementServer.Web.Common.Models.Jobs
{
    /// <summary>
    /// Backs up the selected files and folders to Destination on Schedule.
    /// </summary>
    public class FileBackupJob : Job
    {
        public const string OdataType = "#Jobs.FileBackupJob";

        public DestinationDevice Destination { get; set; }

        public Schedule Schedule { get; set; }

        public BackupSettings Settings { get; set; }

        /// <summary>
        /// The job rules plus the destination, settings and the rules of the schedule's own type.
        /// </summary>
        public class FileBackupJobValidator : JobValidator<FileBackupJob>
        {
            public FileBackupJobValidator(IJobHelper jobHelper, IUserTimeZoneProvider userTimeZoneProvider)
            {
                RuleFor(x => x.Destination).NotNull().SetValidator(new DestinationDevice.DestinationDeviceValidator(jobHelper));
                RuleFor(x => x.Settings).NotNull().SetValidator(new BackupSettings.BackupSettingsValidator(jobHelper));
                RuleFor(x => x.Schedule).NotNull();
                // A Custom rule is used because the schedule's validator depends on its runtime
                // type; When skips it for a null schedule, which the NotNull rule above already
                // reports.
                RuleFor(x => x.Schedule)
                    .Custom((schedule, context) =>
                    {
                        // NoSchedule has no rules of its own.
                        var validator = Schedule.GetValidator(schedule, userTimeZoneProvider);
                        if (validator == null)
                        {
                            return;
                        }

                        foreach (var failure in validator.Validate(new ValidationContext<object>(schedule)).Errors)
                        {
                            // Prefixes the nested name with this rule's path, so a failure on
                            // StartDateTime is reported as Schedule.StartDateTime and maps to the
                            // schedule field of the job.
                            failure.PropertyName = $"{context.PropertyPath}.{failure.PropertyName}";
                            context.AddFailure(failure);
                        }
                    })
                    .When(x => x.Schedule != null);
            }
        }
    }
}
