/*
 * Defines the abstract job payload from which each job type listed in its attributes derives,
 * along with polymorphic serialization setup and a shared validator. On the JSON side, the
 * class-level converter uses an OData-style discriminator string to pick the concrete subclass.
 * KnownType gives DataContract serializers the same list of subclasses. JobValidator<T> holds the
 * rules common to all jobs so a subclass validator can build on them.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using FluentValidation;
using ManagementServer.Web.Common.Models.Validator;
using Newtonsoft.Json;
using NJsonSchema.Converters;
using ManagementServer.Web.Common.Serialization;

namespace ManagementServer.Web.Common.Models.Jobs
{
    // A new job type has to be added to both attribute lists below. The JsonInheritance
    // discriminator strings are the values carried in the JSON; for example, "#Jobs.FileBackupJob"
    // selects FileBackupJob.
    [KnownType(typeof(BackupImportJob))]
    [KnownType(typeof(BackupRetentionJob))]
    [KnownType(typeof(BackupVerifyJob))]
    [KnownType(typeof(FileBackupJob))]
    [KnownType(typeof(FileCopyJob))]
    [KnownType(typeof(FileRestoreJob))]
    [KnownType(typeof(HyperVVirtualMachineFileLevelBackupJob))]
    [KnownType(typeof(HyperVVirtualMachineReplicationBackupJob))]
    [KnownType(typeof(ImageBackupJob))]
    [KnownType(typeof(ImageRestoreJob))]
    [KnownType(typeof(VirtualMachineFileLevelBackupJob))]
    [KnownType(typeof(VirtualMachineFileLevelRestoreJob))]
    [KnownType(typeof(VirtualMachineReplicationBackupJob))]
    [KnownType(typeof(VMwareVirtualMachineFileLevelBackupJob))]
    [KnownType(typeof(VMwareVirtualMachineReplicationBackupJob))]
    [JsonConverter(typeof(OdataTypeJsonInheritanceConverter))]
    [JsonInheritanceAttribute("#Jobs.BackupImportJob", typeof(BackupImportJob))]
    [JsonInheritanceAttribute("#Jobs.BackupRetentionJob", typeof(BackupRetentionJob))]
    [JsonInheritanceAttribute("#Jobs.BackupVerifyJob", typeof(BackupVerifyJob))]
    [JsonInheritanceAttribute("#Jobs.FileBackupJob", typeof(FileBackupJob))]
    [JsonInheritanceAttribute("#Jobs.FileCopyJob", typeof(FileCopyJob))]
    [JsonInheritanceAttribute("#Jobs.FileRestoreJob", typeof(FileRestoreJob))]
    [JsonInheritanceAttribute("#Jobs.HyperVVirtualMachineFileLevelBackupJob", typeof(HyperVVirtualMachineFileLevelBackupJob))]
    [JsonInheritanceAttribute("#Jobs.HyperVVirtualMachineReplicationBackupJob", typeof(HyperVVirtualMachineReplicationBackupJob))]
    [JsonInheritanceAttribute("#Jobs.ImageBackupJob", typeof(ImageBackupJob))]
    [JsonInheritanceAttribute("#Jobs.ImageRestoreJob", typeof(ImageRestoreJob))]
    [JsonInheritanceAttribute("#Jobs.VirtualMachineFileLevelBackupJob", typeof(VirtualMachineFileLevelBackupJob))]
    [JsonInheritanceAttribute("#Jobs.VirtualMachineFileLevelRestoreJob", typeof(VirtualMachineFileLevelRestoreJob))]
    [JsonInheritanceAttribute("#Jobs.VirtualMachineReplicationBackupJob", typeof(VirtualMachineReplicationBackupJob))]
    [JsonInheritanceAttribute("#Jobs.VMwareVirtualMachineFileLevelBackupJob", typeof(VMwareVirtualMachineFileLevelBackupJob))]
    [JsonInheritanceAttribute("#Jobs.VMwareVirtualMachineReplicationBackupJob", typeof(VMwareVirtualMachineReplicationBackupJob))]
    public abstract class Job : IJob
    {
        // These ids are nullable and left out of the JSON when null, so a job without them
        // serializes without those keys.
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long? JobId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long? ScheduleId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long? RunningJobId { get; set; }

        public string JobName { get; set; }

        // Virtual so subclasses can override it. The validator below requires it to be non-null
        // and non-empty.
        public virtual IList<BackupSourceSelection> Selections { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ScriptFilePath { get; set; }

        // Generic over T so a subclass validator can derive from JobValidator<ItsJobType>, inherit
        // these rules and add rules for its own properties.
        public class JobValidator<T> : AbstractValidator<T>
            where T : Job
        {
            public JobValidator()
            {
                RuleFor(x => x.JobName).NotEmpty().MaximumLength(50);

                // Cascade Stop ends the chain at the first failure. A null list fails NotNull and
                // never reaches coll.Count, which would throw. An empty list is reported with the
                // custom message, and the uniqueness check does not run.
                RuleFor(x => x.Selections)
                    .Cascade(CascadeMode.Stop)
                    .NotNull()
                    .Must(coll => coll.Count > 0)
                    .WithMessage("The field 'Selections' must contain at least one item.")
                    .SetValidator(new UniqueSelectionPathValidator<T>());

                // Each element is checked by the nested selection validator, separately from the
                // chain above.
                RuleForEach(x => x.Selections).SetValidator(new BackupSourceSelection.BackupSourceSelectionValidator());
            }
        }
    }
}
