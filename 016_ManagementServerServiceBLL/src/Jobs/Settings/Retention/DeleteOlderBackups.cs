/*
 * Retention policy that carries a single serialized TimeSpan as its age setting for old backups.
 */
namespace ManagementServer.Service.BLL.Jobs.Settings.Retention
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "DeleteOlderBackups", Namespace = "http://alsanix/managementserver")]
    public class DeleteOlderBackups : RetentionPolicy
    {
        [DataMember]
        public TimeSpan TimeSpan { get; set; }
    }
}
