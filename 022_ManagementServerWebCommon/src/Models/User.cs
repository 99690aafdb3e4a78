/*
 * User entity as the OData API exchanges it, implementing IUser. Beyond account fields it carries
 * lockout and failed-attempt counters, per-user agent counts and used-space figures, and
 * navigation collections to groups, storage server groups and Amazon S3 compatible storage
 * servers. Role is left out of the JSON when null, and JSON members with no matching property are
 * kept in ExtensionData so they survive a read and write.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using ManagementServer.Service.BLL.Models;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.Common.Models.Users;
using Newtonsoft.Json;

namespace ManagementServer.Web.Common.Models
{
    /// <summary>
    /// A console user as the API shows it. The password is never filled on the way out; the counts
    /// and used space are computed per request by the OData property handlers.
    /// </summary>
    public class User : IUser
    {
        [Key]
        public long UserId { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string EmailAddress { get; set; }

        public string Description { get; set; }

        public long RoleId { get; set; }

        public bool Enabled { get; set; }

        public DateTime CreationDate { get; set; }

        public string PasswordQuestion { get; set; }

        public string PasswordAnswer { get; set; }

        public bool IsApproved { get; set; }

        public DateTime LastActivityDate { get; set; }

        public DateTime? LastLoginDate { get; set; }

        public DateTime? LastPasswordChangedDate { get; set; }

        public bool? IsOnline { get; set; }

        public bool IsLockedOut { get; set; }

        /// <summary>
        /// The failed-attempt counts and their window starts are nullable, so a user with no
        /// recorded attempts may leave them empty.
        /// </summary>
        public DateTime? LastLockedOutDate { get; set; }

        public int? FailedPasswordAttemptCount { get; set; }

        public DateTime? FailedPasswordAttemptWindowStart { get; set; }

        public int? FailedPasswordAnswerAttemptCount { get; set; }

        public DateTime? FailedPasswordAnswerAttemptWindowStart { get; set; }

        public DateTime? LastModified { get; set; }

        public string Comments { get; set; }

        public int AlertRangeDays { get; set; }

        /// <summary>
        /// A single group name string, separate from the StorageServerGroups collection below.
        /// </summary>
        public string StorageServerGroup { get; set; }

        public bool RequireSetPasswordOnFirstLogin { get; set; }

        public long NumberOfAgents { get; set; }

        public long NumberOfAgentsRunningOnMicrosoftWindowsServerOperatingSystem { get; set; }

        public long NumberOfAgentsRunningOnMicrosoftWindowsWorkstationOperatingSystem { get; set; }

        public long NumberOfCloudStorageAccounts { get; set; }

        /// <summary>
        /// The used-space figures are nullable decimals in gigabytes, so a user can have no figure
        /// at all rather than zero.
        /// </summary>
        public decimal? AmazonS3CompatibleCloudStorageAccountsUsedSpaceInGigabytes { get; set; }

        public decimal? ObnoLorCloudStorageAccountsUsedSpaceInGigabytes { get; set; }

        public decimal? UsedSpaceInGigabytes { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public virtual Roles.Role Role { get; set; }

        public virtual ICollection<Group> Groups { get; set; }

        public virtual ICollection<StorageServerGroup> StorageServerGroups { get; set; }

        public virtual ICollection<AmazonS3CompatibleStorageServer> AmazonS3CompatibleStorageServers { get; set; }

        /// <summary>
        /// Collects JSON members with no matching property on read and writes them back on write;
        /// omitted when null.
        /// </summary>
        [JsonExtensionData]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, object> ExtensionData { get; set; }
    }
}
