/*
 * Shape shared by jobs: id, name, type and script path, plus flags telling whether the job is
 * running and whether it may be stopped or deleted. Every member is marked as a data member.
 */
using System.Runtime.Serialization;

namespace ManagementServer.Service.BLL.Jobs
{
    public interface IJob
    {
        [DataMember]
        long JobId { get; set; }

        [DataMember]
        string Name { get; set; }

        [DataMember]
        bool IsRunning { get; set; }

        [DataMember]
        bool CanStop { get; set; }

        [DataMember]
        bool CanDelete { get; set; }

        [DataMember]
        JobType JobType { get; set; }

        [DataMember]
        string ScriptFilePath { get; set; }
    }
}
