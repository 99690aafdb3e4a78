/*
 * Copies database entities (agent, job_history, user) into the matching business objects. Each
 * entity type has a single-item converter and a sequence converter. A single-item converter
 * returns null for null input. A sequence converter maps its single-item converter over the input
 * lazily through Select. Besides plain columns, the conversions read related rows (notes, job
 * logs, the agent and its group, a user's groups), so those relations must be reachable when a
 * converter runs.
 */
using System.Collections.Generic;
using System.Linq;
using ManagementServer.Database.Model;

namespace ManagementServer.Service.BLL.ExtensionMethods
{
    /// <summary>
    /// Converts database entities to the business objects; a null entity gives null. Sequences are
    /// converted as they are enumerated.
    /// </summary>
    public static class EntityConversionExtensionMethods
    {
        public static Agent ConvertToAgent(this agent a)
        {
            if (a == null)
            {
                return null;
            }

            // LatestNote takes the note with the highest NoteId: notes 3, 7 and 5 give note 7's
            // text, and no notes give null. SupportsGetDevices is set to true for every agent,
            // whatever the entity holds.
            return new Agent
            {
                AgentId = a.AgentId,
                AgentGuid = a.AgentGuid,
                MachineName = a.MachineName,
                FriendlyName = a.FriendlyName,
                GroupId = a.GroupId,
                CreationDate = a.CreationDate,
                LastActivityDate = a.LastActivityDate,
                LastModified = a.LastModified,
                LastReportedJobHistoryDate = a.LastReportedJobHistoryDate,
                LastReportedBackupJobDate = a.LastReportedBackupJobDate,
                LastReportedBackupJobStatus = a.LastReportedBackupJobStatus,
                IsNsServiceAvailable = a.IsNsServiceAvailable,
                IsConnected = a.IsConnected,
                LatestNote = a.agent_notes.Any() ? a.agent_notes.OrderByDescending(n => n.NoteId).First().Note : null,
                IpAddress = a.IPAddress,
                OperatingSystemPlatformId = a.OSPlatformId,
                OperatingSystemName = a.OSName,
                OperatingSystemEdition = a.OSEdition,
                OperatingSystemServicePack = a.OSServicePack,
                OperatingSystemArchitecture = a.OSArchitecture,
                OperatingSystemVersion = a.OSVersion,
                BackupClientType = a.BackupClientType,
                BackupClientVersionNumber = a.BackupClientVersionNumber,
                BackupClientLicenseType = a.BackupClientLicenseType,
                BackupClientLicense = a.BackupClientLicense,
                BackupClientOemId = a.BackupClientOemId,
                BackupClientXspAccount = a.BackupClientXSPAccount,
                DeviceSettingsAreReadOnly = a.DeviceSettingsAreReadOnly,
                SupportsGetDevices = true
            };
        }

        public static IEnumerable<Agent> ConvertToAgent(this IEnumerable<agent> agents)
        {
            // AsEnumerable makes the Select run in memory rather than be translated by a query
            // provider. Nothing is converted until the result is enumerated, and each enumeration
            // creates new Agent objects. A null element becomes a null Agent.
            return agents.AsEnumerable().Select(ConvertToAgent);
        }

        public static JobHistory ConvertToJobHistory(this job_history j)
        {
            if (j == null)
            {
                return null;
            }

            // The byte-to-JobType cast is not range-checked, so an undefined number passes through
            // unchanged. GroupId and AgentGroupName dereference j.agent and j.agent.group, so a
            // job without a loaded agent or group throws here. HasLog is true as soon as any
            // job_log row exists.
            return new JobHistory
            {
                JobId = j.JobId,
                AgentId = j.AgentId,
                JobName = j.JobName,
                JobType = (JobType)j.JobType,
                JobStatus = j.Status,
                StartDateTime = j.StartDateTime,
                EndDateTime = j.EndDateTime,
                GroupId = j.agent.GroupId,
                AgentGroupName = j.agent.group.GroupName,
                AgentFriendlyName = j.agent.FriendlyName,
                HasLog = j.job_log.Any(),
                BackupClientVersionNumber = j.agent.BackupClientVersionNumber,
                SizeInBytes = j.SizeInBytes,
                NumberOfFiles = j.NumberOfFiles,
                DurationInSeconds = j.DurationInSeconds
            };
        }

        public static IEnumerable<JobHistory> ConvertToJobHistory(this IEnumerable<job_history> jobHistories)
        {
            // Deferred in the same way as the agent overload, with nulls kept as nulls.
            return jobHistories.AsEnumerable().Select(ConvertToJobHistory);
        }

        public static User ConvertToUser(this user u)
        {
            if (u == null)
            {
                return null;
            }

            // A null FailedPasswordAttemptCount becomes 0. GroupIdList is copied with ToList, so
            // later changes to u.groups do not reach the converted user.
            return new User
            {
                UserId = u.UserId,
                RoleId = u.RoleId,
                UserName = u.UserName,
                EmailAddress = u.EmailAddress,
                Description = u.Description,
                Enabled = u.Enabled,
                AlertRangeDays = u.AlertRangeDays,
                CreationDate = u.CreationDate,
                LastActivityDate = u.LastActivityDate,
                LastLoginDate = u.LastLoginDate,
                LastPasswordChangedDate = u.LastPasswordChangedDate,
                LastModified = u.LastModified,
                LastLockedOutDate = u.LastLockedOutDate,
                IsLockedOut = u.IsLockedOut,
                FailedPasswordAttemptCount = u.FailedPasswordAttemptCount ?? 0,
                StorageServerGroup = u.StorageServerGroup,
                GroupIdList = u.groups.Select(g => g.GroupId).ToList(),
                RequireSetPasswordOnFirstLogin = u.RequireSetPasswordOnFirstLogin
            };
        }

        public static IEnumerable<User> ConvertToUser(this IEnumerable<user> users)
        {
            // Deferred in the same way: each enumeration converts the users again.
            return users.AsEnumerable().Select(ConvertToUser);
        }
    }
}
