/*
 * Registers the job hierarchy with the OData model builder: an abstract Job served through a
 * "Jobs" entity set, fifteen subtypes in the "Jobs" namespace, and a second "FileBackupJobs" set
 * for FileBackupJob alone. The apiVersion and routePrefix arguments are ignored, so all versions
 * share this model. Schedule types referenced here are described by SchedulesConfiguration.
 */
using Microsoft.AspNet.OData.Builder;
using Microsoft.AspNetCore.Mvc;

using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Common.Models.Jobs.Schedules;
using ManagementServer.Web.Common.Models.Jobs.Settings;

namespace ManagementServer.Web.ModelConfigurations
{
    public class JobsConfiguration : IModelConfiguration
    {
        public void Apply(ODataModelBuilder builder, ApiVersion apiVersion, string routePrefix)
        {
            // Abstract Job
            builder.EntitySet<Job>("Jobs");
            builder.EntityType<Job>().Namespace = "Jobs";

            builder.EntityType<Job>().Abstract();
            // Selections is declared as a collection property on the base type, so every derived
            // job inherits it instead of each subtype declaring it.
            builder.EntityType<Job>().CollectionProperty(x => x.Selections);

            // Inherited Jobs
            builder.EntityType<BackupImportJob>().Namespace = "Jobs";
            builder.EntityType<BackupImportJob>().DerivesFrom<Job>();
            builder.EntityType<BackupRetentionJob>().Namespace = "Jobs";
            builder.EntityType<BackupRetentionJob>().DerivesFrom<Job>();
            builder.EntityType<BackupVerifyJob>().Namespace = "Jobs";
            builder.EntityType<BackupVerifyJob>().DerivesFrom<Job>();

            // FileBackupJob gets its own entity set besides appearing in Jobs, so file backup jobs
            // can be queried directly through FileBackupJobs as well as through Jobs with a type
            // cast.
            builder.EntitySet<FileBackupJob>("FileBackupJobs");
            builder.EntityType<FileBackupJob>().Namespace = "Jobs";
            builder.EntityType<FileBackupJob>().DerivesFrom<Job>();
            // Schedule is mapped as an inline complex value. Its abstract base and concrete kinds
            // come from SchedulesConfiguration, so a payload must name a concrete type such as
            // Schedules.DailySchedule.
            builder.EntityType<FileBackupJob>().ComplexProperty(x => x.Schedule);
            // Settings is likewise held inline as a complex value rather than as a separate entity
            // with its own key.
            builder.EntityType<FileBackupJob>().ComplexProperty(x => x.Settings);
            // Only FileBackupJob maps Schedule and Settings explicitly here. The remaining
            // subtypes register just their namespace and their base type.
            builder.EntityType<FileCopyJob>().Namespace = "Jobs";
            builder.EntityType<FileCopyJob>().DerivesFrom<Job>();
            builder.EntityType<FileRestoreJob>().Namespace = "Jobs";
            builder.EntityType<FileRestoreJob>().DerivesFrom<Job>();

            builder.EntityType<ImageBackupJob>().Namespace = "Jobs";
            builder.EntityType<ImageBackupJob>().DerivesFrom<Job>();
            builder.EntityType<ImageRestoreJob>().Namespace = "Jobs";
            builder.EntityType<ImageRestoreJob>().DerivesFrom<Job>();

            builder.EntityType<VirtualMachineFileLevelBackupJob>().Namespace = "Jobs";
            builder.EntityType<VirtualMachineFileLevelBackupJob>().DerivesFrom<Job>();
            builder.EntityType<VirtualMachineFileLevelRestoreJob>().Namespace = "Jobs";
            builder.EntityType<VirtualMachineFileLevelRestoreJob>().DerivesFrom<Job>();
            builder.EntityType<VirtualMachineReplicationBackupJob>().Namespace = "Jobs";
            builder.EntityType<VirtualMachineReplicationBackupJob>().DerivesFrom<Job>();

            builder.EntityType<HyperVVirtualMachineFileLevelBackupJob>().Namespace = "Jobs";
            builder.EntityType<HyperVVirtualMachineFileLevelBackupJob>().DerivesFrom<Job>();
            builder.EntityType<HyperVVirtualMachineReplicationBackupJob>().Namespace = "Jobs";
            builder.EntityType<HyperVVirtualMachineReplicationBackupJob>().DerivesFrom<Job>();

            builder.EntityType<VMwareVirtualMachineFileLevelBackupJob>().Namespace = "Jobs";
            builder.EntityType<VMwareVirtualMachineFileLevelBackupJob>().DerivesFrom<Job>();
            builder.EntityType<VMwareVirtualMachineReplicationBackupJob>().Namespace = "Jobs";
            builder.EntityType<VMwareVirtualMachineReplicationBackupJob>().DerivesFrom<Job>();
        }
    }
}
