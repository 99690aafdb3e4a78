/*
 * Carries stored notification records to service callers as a data contract and writes new ones to
 * the database. ConvertToNotifications maps database notification rows into this type using a
 * supplied AutoMapper instance. Add builds a row from an email message, the triggering action and
 * a job history entry, then saves it at once.
 */
using System;
using System.Collections.Generic;
using ManagementServer.Database.Model;
using AutoMapper;
using System.Runtime.Serialization;

namespace ManagementServer.Service.BLL
{
    /// <summary>
    /// The data contract serializer includes only members marked DataMember.
    /// </summary>
    [DataContract]
    public class Notification
    {
        [DataMember]
        public long NotificationId { get; set; }

        [DataMember]
        public string JobStatusName { get; set; }

        [DataMember]
        public string GroupName { get; set; }

        [DataMember]
        public string AgentName { get; set; }

        [DataMember]
        public string RecipientTo { get; set; }

        [DataMember]
        public string Subject { get; set; }

        [DataMember]
        public string Body { get; set; }

        [DataMember]
        public bool IsBodyHtml { get; set; }

        [DataMember]
        public DateTime CreatedDate { get; set; }

        [DataMember]
        public string StartDateTime { get; set; }

        [DataMember]
        public string EndDateTime { get; set; }

        [DataMember]
        public int GroupId { get; set; }

        [DataMember]
        public int AgentId { get; set; }

        /// <summary>
        /// An iterator, so nothing is mapped until the result is enumerated, and each enumeration
        /// maps every row again; a null source fails only at that point.
        /// </summary>
        public static IEnumerable<Notification> ConvertToNotifications(IMapper mappingEngine, IEnumerable<notification> notifications)
        {
            foreach (var m in notifications)
            {
                yield return mappingEngine.Map<notification, Notification>(m);
            }
        }

        public static void Add(ManagementServerDatabase context, EmailMessage emailMessage, action action, JobHistory jobHistory, DateTime? sentDateTime)
        {
            // The recipient comes from the action, not the email message, and CreatedDate is
            // stamped in UTC here; a null sentDateTime is stored as null.
            context.notifications.Add(new notification
            {
                CreatedDate = DateTime.UtcNow,
                JobId = jobHistory.JobId,
                BackupClientVersionNumber = jobHistory.BackupClientVersionNumber,
                ActionId = action.ActionId,
                Subject = emailMessage.Subject,
                Body = emailMessage.Body,
                IsBodyHtml = emailMessage.IsBodyHtml,
                RecipientTo = action.RecipientTo,
                SentDateTime = sentDateTime
            });

            // Because Add saves on its own, each call costs a separate database write.
            context.SaveChanges();
        }
    }
}
