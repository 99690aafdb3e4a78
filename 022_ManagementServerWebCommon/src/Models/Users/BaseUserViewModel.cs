/*
 * Carries a user account's editable settings, membership counters, role and group memberships
 * between the web forms and the code that handles them. Group id lists are converted to and from
 * comma-separated strings, so each list can travel as a single form value. Storage server group
 * choices are loaded by asking a backup server client, built from a storage_server's Url and
 * ApiKey, for its groups. A nested FluentValidation validator checks email and role for any
 * derived model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using FluentValidation;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Models.Attributes;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace ManagementServer.Web.Common.Models.Users
{
    public abstract class BaseUserViewModel
    {
        /// <summary>
        /// Strings start empty and lists start with no items, so a new model renders and joins its
        /// ids without null checks; Roles is not set here and stays null.
        /// </summary>
        public BaseUserViewModel()
        {
            PasswordQuestion = string.Empty;
            PasswordAnswer = string.Empty;
            Comment = string.Empty;
            Description = string.Empty;
            GroupIds = new List<long>();
            // An empty list lets the dropdown render with no options until
            // PopulatePropertiesFromStorageServer fills it.
            StorageServerGroups = new SelectList(new object[0]);
            StorageServerGroupIds = new List<long>();
        }

        public long UserId { get; set; }

        [Display(Name = "Email Address")]
        [ValidationStep(1)]
        public string EmailAddress { get; set; }

        /// <summary>
        /// Keeps an empty posted description as "" instead of letting model binding turn it into
        /// null.
        /// </summary>
        [Display(Name = "Description")]
        [DisplayFormat(ConvertEmptyStringToNull = false)]
        public string Description { get; set; }

        [Display(Name = "Role")]
        [ValidationStep(1)]
        public long RoleId { get; set; }

        public SelectList Roles { get; set; }

        [Display(Name = "Enabled")]
        public bool Enabled { get; set; }

        public string PasswordQuestion { get; set; }

        public string PasswordAnswer { get; set; }

        public bool IsApproved { get; set; }

        public DateTime LastActivityDate { get; set; }

        public DateTime? LastLoginDate { get; set; }

        public DateTime? LastPasswordChangedDate { get; set; }

        public bool? IsOnline { get; set; }

        [Display(Name = "Locked Out")]
        public bool IsLockedOut { get; set; }

        public DateTime? LastLockedOutDate { get; set; }

        public int? FailedPasswordAttemptCount { get; set; }

        public DateTime? FailedPasswordAttemptWindowStart { get; set; }

        public int? FailedPasswordAnswerAttemptCount { get; set; }

        public DateTime? FailedPasswordAnswerAttemptWindowStart { get; set; }

        public DateTime? LastModified { get; set; }

        [DisplayFormat(ConvertEmptyStringToNull = false)]
        public string Comment { get; set; }

        public int AlertRangeDays { get; set; }

        public Guid ApiKey { get; set; }

        public int? FailedApiKeyAttemptCount { get; set; }

        public DateTime? FailedApiKeyAttemptWindowStart { get; set; }

        public List<long> GroupIds { get; set; }

        public string GroupIdsAsCommaSeparatedString
        {
            get
            {
                if (GroupIds == null)
                {
                    return string.Empty;
                }

                // For example, GroupIds of 3 and 7 gives "3,7", and an empty list gives "".
                return string.Join(",", GroupIds);
            }
            set
            {
                // A null or empty value leaves GroupIds as it was instead of clearing it.
                if (!string.IsNullOrEmpty(value))
                {
                    // Each piece goes through long.Parse, so an input like "3,,7" or "3,x" throws
                    // a FormatException.
                    GroupIds = value.Split(',').Select(x => long.Parse(x)).ToList();
                }
            }
        }

        public List<long> StorageServerGroupIds { get; set; }

        public string StorageServerGroupIdsAsCommaSeparatedString
        {
            get
            {
                if (StorageServerGroupIds == null)
                {
                    return string.Empty;
                }

                return string.Join(",", StorageServerGroupIds);
            }
            set
            {
                // Follows the same rules as the GroupIds setter: empty input is ignored and a bad
                // piece throws.
                if (!string.IsNullOrEmpty(value))
                {
                    StorageServerGroupIds = value.Split(',').Select(x => long.Parse(x)).ToList();
                }
            }
        }

        public bool StorageServerExists { get; set; }

        [Display(Name = "Storage Server Group")]
        [ValidationStep(1)]
        public string StorageServerGroup { get; set; }

        [Display(Name = "Storage Server Groups")]
        public IEnumerable<SelectListItem> StorageServerGroups { get; set; }

        public void PopulatePropertiesFromStorageServer(storage_server storageServer)
        {
            // The client talks to the storage server's own URL, so this method needs that server
            // to be reachable.
            var client = new ManagementServer.BackupServerClient.BackupServerClient(storageServer.Url, storageServer.ApiKey);
            var groupsResult = client.Groups.OrderBy(x => x.Name);
            var groups = groupsResult.Select(x => new { x.Name }).ToList();
            // Name is both the value and the text, so the chosen option posts a group name into
            // StorageServerGroup, not an id.
            StorageServerGroups = new SelectList(groups, "Name", "Name");
        }

        public class BaseUserViewModelValidator<T> : AbstractValidator<T> where T : BaseUserViewModel
        {
            public BaseUserViewModelValidator()
            {
                // The address must be non-blank, at most 128 characters and shaped like an email.
                RuleFor(x => x.EmailAddress).NotEmpty().MaximumLength(128).EmailAddress();
                // For a long, NotEmpty rejects 0, so a form left with no role chosen fails.
                RuleFor(x => x.RoleId).NotEmpty();
            }
        }
    }
}
