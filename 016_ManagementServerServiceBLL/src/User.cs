/*
 * Carries a tenant user between the service layer and its callers, checks its name and
 * description, and compares it by value against another User or a database user row. Enterprise
 * Library calls Validate because of the self-validation attributes and collects every failure into
 * the supplied results. Both Equals overloads first settle the group lists, sorting them in place,
 * and then compare the same fixed set of scalar fields. Dates, FailedPasswordAttemptCount and
 * StorageServerGroup never take part in equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ManagementServer.Database.Model.Localization;
#region .[Validation].

using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;

#endregion

namespace ManagementServer.Service.BLL
{
    /// <summary>
    /// Tenant. For the admin panel, this is a regular user.
    /// </summary>
    [HasSelfValidation]
    public class User
    {
        public Int64 UserId { get; set; }

        public Int64 RoleId { get; set; }

        public string UserName { get; set; }

        public string EmailAddress { get; set; }

        public string Description { get; set; }

        public bool Enabled { get; set; }

        public Int32 AlertRangeDays { get; set; }

        public DateTime CreationDate { get; set; }

        public DateTime LastActivityDate { get; set; }

        public DateTime? LastLoginDate { get; set; }

        public DateTime? LastPasswordChangedDate { get; set; }

        public DateTime? LastModified { get; set; }

        public DateTime? LastLockedOutDate { get; set; }

        public bool IsLockedOut { get; set; }

        public int FailedPasswordAttemptCount { get; set; }

        public string StorageServerGroup { get; set; }

        /// <summary>
        /// May be null. Both Equals overloads treat a null list and an empty one as different, and
        /// they reorder this list while comparing.
        /// </summary>
        public List<Int64> GroupIdList { get; set; }

        public bool RequireSetPasswordOnFirstLogin { get; set; }

        /// <summary>
        /// Runs through Enterprise Library self-validation. The name and description checks are
        /// independent, so one call can add up to two results.
        /// </summary>
        [SelfValidation]
        public void Validate(ValidationResults results)
        {
            // A null, empty or whitespace-only name gets UserNameRequired. Otherwise a name longer
            // than 50 characters, such as one of 51, gets UserNameLength.
            if (String.IsNullOrWhiteSpace(UserName))
            {
                ValidationResult result = new ValidationResult(
                    LocalizedText.UserNameRequired,
                    typeof(User),
                    "UserName",
                    "UserNameRequired",
                    null);
                results.AddResult(result);
            }
            else if (UserName.Length <= 0 || UserName.Length > 50)

            {
                ValidationResult result = new ValidationResult(
                    LocalizedText.UserNameLength,
                    typeof(User),
                    "UserName",
                    "UserNameLength",
                    null);
                results.AddResult(result);
            }

            // Follows the same pattern as the name, with a 128-character limit and the description
            // keys.
            if (String.IsNullOrWhiteSpace(Description))
            {
                ValidationResult result = new ValidationResult(
                    LocalizedText.UserDescriptionRequired,
                    typeof(User),
                    "Description",
                    "UserDescriptionRequired",
                    null);
                results.AddResult(result);
            }
            else if (Description.Length <= 0 || Description.Length > 128)
            {
                ValidationResult result = new ValidationResult(
                    LocalizedText.UserDescriptionLength,
                    typeof(User),
                    "Description",
                    "UserDescriptionLength",
                    null);
                results.AddResult(result);
            }
        }

        /// <param name="obj">object to compare</param>
        /// <returns>Is object equal to current object</returns>
        /// <seealso cref="Equals(User)" />
        public override bool Equals(Object obj)
        {
            if (obj == null)
                return false;
            // Dispatches on the runtime type to one of the typed overloads, so any other type
            // compares unequal.
            return (obj is User other && Equals(other))
                || (obj is Database.Model.user dbUser && Equals(dbUser));
        }

        /// <returns>hash of current object</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <param name="u">user object to compare</param>
        /// <returns>Is user object equal to current object</returns>
        public bool Equals(User u)
        {
            if (u == null)
                return false;
            // A null list matches only another null list. Lists with different counts fail early,
            // before any sorting.
            if (GroupIdList != null)
            {
                if (u.GroupIdList == null)
                    return false;
                if (GroupIdList.Count != u.GroupIdList.Count)
                    return false;
                // Sorting both lists in place makes the later SequenceEqual independent of order:
                // {3,1} and {1,3} both become {1,3} and match. Both callers' lists are left
                // sorted.
                GroupIdList.Sort();
                u.GroupIdList.Sort();
            }
            else
            {
                if (u.GroupIdList != null)
                    return false;
            }
            // When GroupIdList is null, the other side's list is known to be null here, so the
            // group term is skipped.
            return UserId == u.UserId
                && UserName == u.UserName
                && Description == u.Description
                && EmailAddress == u.EmailAddress
                && Enabled == u.Enabled
                && RoleId == u.RoleId
                && AlertRangeDays == u.AlertRangeDays
                && IsLockedOut == u.IsLockedOut
                && (GroupIdList == null || GroupIdList.SequenceEqual(u.GroupIdList))
                && RequireSetPasswordOnFirstLogin == u.RequireSetPasswordOnFirstLogin;
        }

        /// <param name="u">user object to compare</param>
        /// <returns>Is user object equal to current object</returns>
        public bool Equals(Database.Model.user u)
        {
            if (u == null)
                return false;
            // Group ids are copied from the row's groups into a local list, which stays empty when
            // groups is null.
            List<Int64> uList = new List<Int64>();
            if (u.groups != null)
                uList = u.groups.Select(g => g.GroupId).ToList();
            if (GroupIdList != null)
            {
                // Uses the same null rules as the User overload, judged on the row's groups
                // collection rather than the extracted list, so null groups and an empty
                // GroupIdList differ.
                if (u.groups == null)
                    return false;
                if (GroupIdList.Count != uList.Count)
                    return false;
                // Only this instance's list is reordered in place. The row's ids are sorted in the
                // local copy.
                GroupIdList.Sort();
                uList.Sort();
            }
            else
            {
                if (u.groups != null)
                    return false;
                uList.Sort();
            }
            // Compares the same fields as the User overload against the row's matching properties.
            return UserId == u.UserId
                   && UserName == u.UserName
                   && Description == u.Description
                   && EmailAddress == u.EmailAddress
                   && Enabled == u.Enabled
                   && RoleId == u.RoleId
                   && AlertRangeDays == u.AlertRangeDays
                   && IsLockedOut == u.IsLockedOut
                   && (GroupIdList == null || GroupIdList.SequenceEqual(uList))
                   && RequireSetPasswordOnFirstLogin == u.RequireSetPasswordOnFirstLogin;
        }
    }
}
