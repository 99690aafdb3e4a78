/*
 * Maps one row of the users table for Entity Framework. It holds the login name, the password
 * hash, and the data used for lockouts, the API key and set-password links. Navigation properties
 * lead to the user's role and to the rows that reference the user. Other code reads these values
 * through its own types: ApplicationUserStore and ApplicationUserPasswordHasher work through
 * ApplicationUser, and ConvertToUser copies them into the business User. The constructor fills
 * every collection, so code that adds to a new user's collections needs no null checks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    /// <summary>
    /// A user account of the management web server and service. Its permissions come from its
    /// role; its password is stored as the hash that ApplicationUserPasswordHasher gives.
    /// </summary>
    [Table("users")]
    public class user
    {
        /// <summary>
        /// Every collection starts empty rather than null.
        /// </summary>
        public user()
        {
            // The fields are set here and not by initializers. Entity Framework may replace these
            // sets with its own collections when it loads a row.
            this.actions = new HashSet<action>();
            this.actions1 = new HashSet<action>();
            this.actions2 = new HashSet<action>();
            this.dashboard_configurations = new HashSet<dashboard_configurations>();
            this.dashboard_configurations1 = new HashSet<dashboard_configurations>();
            this.general_configurations = new HashSet<general_configurations>();
            this.general_configurations1 = new HashSet<general_configurations>();
            this.groups = new HashSet<group>();
            this.CloudStorageAccounts = new HashSet<cloud_storage_account>();
            this.AmazonS3CompatibleCloudStorageAccounts = new HashSet<AmazonS3CompatibleCloudStorageAccount>();
            this.AmazonS3CompatibleStorageServers = new HashSet<AmazonS3CompatibleStorageServer>();
            this.ViewStates = new HashSet<ViewState>();
            this.StorageServerGroups = new HashSet<user_storage_server_groups>();
        }

        /// <summary>
        /// Carries no [Key] attribute, unlike ViewState.ViewStateId. ViewState, user_preference and
        /// user_storage_server_groups point at this value through their UserId foreign keys.
        /// </summary>
        public long UserId { get; set; }

        /// <summary>
        /// FindByNameAsync upper-cases both sides and uses SingleOrDefault. Two names that differ
        /// only in case would match together there, and that call throws when more than one row
        /// matches.
        /// </summary>
        [Required]
        [StringLength(256)]
        [Index("UK_users_UserName", IsUnique = true)]
        public string UserName { get; set; }

        /// <summary>
        /// Holds the hash from ApplicationUserPasswordHasher, which is always 88 characters: 64
        /// digest bytes give 22 Base64 groups of 4. An empty value counts as no password, because
        /// HasPasswordAsync returns false and VerifyHashedPassword returns Failed for any input.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(128)]
        public string UserPassword { get; set; }

        /// <summary>
        /// This is the only text column here without [Required], so it may be null.
        /// </summary>
        [StringLength(256)]
        public string EmailAddress { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(256)]
        public string Description { get; set; }

        public long RoleId { get; set; }
        public bool Enabled { get; set; }
        /// <summary>
        /// Set to the UTC time when the object is built. A row loaded from the database overwrites
        /// it with the stored value.
        /// </summary>
        public DateTime CreationDate { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// Holds the password hint.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(256)]
        public string PasswordQuestion { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(128)]
        public string PasswordAnswer { get; set; }

        /// <summary>
        /// The lockout fields below are mostly nullable. ConvertToUser reports a null
        /// FailedPasswordAttemptCount as 0, and GetUsersInRoleAsync leaves out users that are not
        /// Enabled or that are IsLockedOut.
        /// </summary>
        public bool IsApproved { get; set; }
        public DateTime LastActivityDate { get; set; } = DateTime.UtcNow;
        public DateTime? LastLoginDate { get; set; }
        public DateTime? LastPasswordChangedDate { get; set; }
        public bool? IsOnline { get; set; }
        public bool IsLockedOut { get; set; }
        public DateTime? LastLockedOutDate { get; set; }
        public int? FailedPasswordAttemptCount { get; set; }
        public DateTime? FailedPasswordAttemptWindowStart { get; set; }
        public int? FailedPasswordAnswerAttemptCount { get; set; }
        public DateTime? FailedPasswordAnswerAttemptWindowStart { get; set; }
        public DateTime? LastModified { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(256)]
        public string Comment { get; set; }

        public int AlertRangeDays { get; set; }

        /// <summary>
        /// Identifies the user to the management service instead of a password.
        /// </summary>
        public Guid ApiKey { get; set; }

        /// <summary>
        /// Counts failed API key attempts in the same way the password fields count failed
        /// passwords, with a start time for each window.
        /// </summary>
        public int? FailedApiKeyAttemptCount { get; set; }
        public DateTime? FailedApiKeyAttemptWindowStart { get; set; }

        /// <summary>
        /// The group of the ObnoLor storage server the user belongs to, by name.
        /// </summary>
        [StringLength(128)]
        public string StorageServerGroup { get; set; }

        public bool RequireSetPasswordOnFirstLogin { get; set; }

        /// <summary>
        /// Set while a registration or reset link is outstanding; unique among the users that have one.
        /// </summary>
        public Guid? SetPasswordToken { get; set; }

        /// <summary>
        /// Goes with SetPasswordToken, so both are set or cleared together.
        /// </summary>
        public DateTime? SetPasswordTokenExpirationDate { get; set; }

        /// <summary>
        /// GetUsersInRoleAsync builds the expression u.role.&lt;roleName&gt;. Each permission is
        /// therefore a property of role, and a role name that matches no property throws when that
        /// expression is built.
        /// </summary>
        [ForeignKey("RoleId")]
        public virtual role role { get; set; }

        public virtual ICollection<action> actions { get; set; }
        public virtual ICollection<action> actions1 { get; set; }
        public virtual ICollection<action> actions2 { get; set; }
        public virtual ICollection<dashboard_configurations> dashboard_configurations { get; set; }
        public virtual ICollection<dashboard_configurations> dashboard_configurations1 { get; set; }
        public virtual ICollection<general_configurations> general_configurations { get; set; }
        public virtual ICollection<general_configurations> general_configurations1 { get; set; }
        /// <summary>
        /// ConvertToUser copies only the GroupId of each entry into User.GroupIdList.
        /// </summary>
        public virtual ICollection<group> groups { get; set; }
        public virtual ICollection<cloud_storage_account> CloudStorageAccounts { get; set; }
        public virtual ICollection<AmazonS3CompatibleCloudStorageAccount> AmazonS3CompatibleCloudStorageAccounts { get; set; }
        public virtual ICollection<AmazonS3CompatibleStorageServer> AmazonS3CompatibleStorageServers { get; set; }
        public virtual ICollection<ViewState> ViewStates { get; set; }
        public virtual ICollection<user_storage_server_groups> StorageServerGroups { get; set; }
    }
}
