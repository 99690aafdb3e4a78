/*
 * Extends the common job contract with a schedule trigger and flags saying whether the job can
 * start and whether it can be turned into a policy.
 */
using ManagementServer.Service.BLL.Jobs.Schedule;
using System.Runtime.Serialization;

namespace ManagementServer.Service.BLL.Jobs
{
    public interface IBackupJob : IJob
    {
        [DataMember]
        Trigger Trigger { get; set; }

        [DataMember]
        bool CanStart { get; set; }

        [DataMember]
        bool CanConvertToPolicy { get; set; }
    }
}
