/*
 * Serializable summary of job runs: counts per outcome (started, completed, failed, stopped,
 * warning, other) plus the list of JobHistory entries.
 */
using ManagementServer.Service.BLL;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;

namespace ManagementServer.Web
{
    /// <summary>
    /// With DataContract, only members marked DataMember are serialized by DataContractSerializer.
    /// </summary>
    [DataContract]
    public class JobHistories
    {
        [DataMember]
        public int Started { get; set; }
        [DataMember]
        public int Completed { get; set; }
        [DataMember]
        public int Failed { get; set; }
        [DataMember]
        public int Stopped { get; set; }
        [DataMember]
        public int Warning { get; set; }
        [DataMember]
        public int Other { get; set; }
        [DataMember]
        public List<JobHistory> History { get; set; }
    }
}
