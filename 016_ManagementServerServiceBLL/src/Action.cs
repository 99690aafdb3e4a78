/*
 * Serializable description of a notification action for a user: recipient, subject and body with
 * an HTML flag, schedule fields, audit ids and dates, and the groups, agents and job statuses it
 * covers. Every property carries DataMember, so each one is part of the data contract.
 */
using System;
using System.Runtime.Serialization;

namespace ManagementServer.Service.BLL
{
    [DataContract]
    public class Action
    {
        [DataMember]
        public long ActionId { get; set; }
        [DataMember]
        public long UserId { get; set; }
        [DataMember]
        public string ActionTypeName { get; set; }
        [DataMember]
        public string NotificationDayOfTheWeekName { get; set; }
        [DataMember]
        public int? NotificationDayOfTheMonth { get; set; }
        [DataMember]
        public string RecipientTo { get; set; }
        [DataMember]
        public string Subject { get; set; }
        [DataMember]
        public string Body { get; set; }
        [DataMember]
        public bool IsBodyHtml { get; set; }
        [DataMember]
        public long CreatedBy { get; set; }
        [DataMember]
        public long ModifiedBy { get; set; }
        [DataMember]
        public DateTime? NotificationTime { get; set; }
        [DataMember]
        public DateTime ModifiedDate { get; set; }
        [DataMember]
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// These are arrays of other types, so DataContractSerializer must be able to serialize
        /// Group, Agent and BackupStatus before an Action can be sent.
        /// </summary>
        [DataMember]
        public Group[] Groups { get; set; }
        [DataMember]
        public Agent[] Agents { get; set; }
        [DataMember]
        public BackupStatus[] JobStatuses { get; set; }
        [DataMember]
        public string NotificationIntervalTypeName { get; set; }
        [DataMember]
        public DateTime LastRunDateTime { get; set; }
    }
}
