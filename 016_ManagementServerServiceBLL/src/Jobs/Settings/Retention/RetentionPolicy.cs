/*
 * Declares the retention policies as data contracts. The base class is listed together with its
 * KnownType subtypes, so the serializer can round-trip a subtype through a RetentionPolicy-typed
 * member.
 */
using ManagementServer.Service.BLL.Extensions;
using System.Runtime.Serialization;

namespace ManagementServer.Service.BLL.Jobs.Settings.Retention
{
    [DataContract(Name = "RetentionPolicy", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(KeepAllBackups))]
    [KnownType(typeof(KeepTheMostRecentNumberOfBackups))]
    [KnownType(typeof(DeleteOlderBackups))]
    public class RetentionPolicy
    {
    }

    /// <summary>
    /// Carries no data members.
    /// </summary>
    [DataContract(Name = "KeepAllBackups", Namespace = "http://alsanix/managementserver")]
    public class KeepAllBackups : RetentionPolicy
    {
        public KeepAllBackups() { }
    }

    [DataContract(Name = "KeepTheMostRecentNumberOfBackups", Namespace = "http://alsanix/managementserver")]
    public class KeepTheMostRecentNumberOfBackups : RetentionPolicy
    {
        /// <summary>
        /// Only the number of backups is serialized.
        /// </summary>
        [DataMember]
        public int NumberOfBackups { get; set; }

        public KeepTheMostRecentNumberOfBackups() { }
    }
}
