/*
 * Describes a backup job as a set of data-contract parts: basic data, device, schedule,
 * selections, settings and an optional custom selection. Its self-validation checks these parts in
 * a fixed order and returns right after adding a result, so each call adds at most one result.
 * Equals compares the parts with another BackupPolicy. BasicData, Device and Settings are skipped
 * when they are null on this instance, while Schedule and CustomSelection must be null on both or
 * on neither.
 */
using ManagementServer.Database.Model;
using ManagementServer.Database.Model.Localization;
using ManagementServer.Service.BLL.Jobs;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace ManagementServer.Service.BLL
{
    [HasSelfValidation]
    [DataContract]
    [System.Obsolete("Kept for backward compatibility for agents prior to 19.8.611. Use the BackupPolicy2 type instead.")]
    public class BackupPolicy : BackupJob
    {
        [DataMember]
        public BackupPolicyBasicData BasicData { get; set; }

        [DataMember]
        public BackupPolicyDevice Device { get; set; }

        [DataMember]
        public BackupPolicySchedule Schedule { get; set; }

        [DataMember]
        public List<BackupPolicySelection> Selections { get; set; }

        [DataMember]
        public BackupPolicySetting Settings { get; set; }

        /// <summary>
        /// Alternative to Selections: validation accepts either a custom selection or a non-empty
        /// Selections list, but not both.
        /// </summary>
        [DataMember]
        public custom_selection CustomSelection { get; set; }

        [SelfValidation]
        public void Validate(ValidationResults results)
        {
            // Later checks read BasicData.PolicySelectionType, so validation cannot go on without
            // it.
            if (this.BasicData == null)
            {
                results.AddResult(new ValidationResult(LocalizedText.PolicyBasicDataRequired, typeof(BackupPolicy), "BasicData", "PolicyBasicDataRequired", null));
                return;
            }

            // Selections are required only when no custom selection is given; a null list and an
            // empty list are treated alike.
            if (this.CustomSelection == null)
            {
                if (this.Selections == null || this.Selections.Count == 0)
                {
                    results.AddResult(new ValidationResult(LocalizedText.PolicySelectionRequired, typeof(BackupPolicy), "Selections", "PolicySelectionRequired", null));
                    return;
                }
            }

            // A custom selection together with an empty Selections list passes; only a non-empty
            // list alongside it is rejected.
            if (this.CustomSelection != null && this.Selections != null && this.Selections.Count > 0)
            {
                results.AddResult(new ValidationResult(LocalizedText.PolicyMultipleSelectionTypeError, typeof(BackupPolicy), "Selections", "PolicyMultipleSelectionTypeError", null));
                    return;
            }

            // The custom selection's own type must match the policy's PolicySelectionType.
            if (this.CustomSelection != null && this.CustomSelection.CustomSelectionType != this.BasicData.PolicySelectionType)
            {
                results.AddResult(new ValidationResult(LocalizedText.BackupPolicySelectionTypeCustomSelectionTypeMismatch, typeof(BackupPolicy), "Selection Type", "BackupPolicySelectionTypeCustomSelectionTypeMismatch", null));
                return;
            }

            // For selection type 1, Settings is checked only when it is present.
            if (this.BasicData.PolicySelectionType == Common.SelectionType.DiskAndPartition && this.Settings != null)
            {
                // Differential and incremental backups of this selection type need a base image
                // path; a whitespace-only path counts as missing.
                if (Settings.BackupType == BackupType.Differential || Settings.BackupType == BackupType.Incremental)
                {
                    if (string.IsNullOrWhiteSpace(Settings.DRBaseImageFilePath))
                    {
                        results.AddResult(new ValidationResult(string.Format(LocalizedText.PropertyRequired, "Base Image File"), typeof(BackupPolicy), "Settings", "DRBaseImageFilePathRequired", null));
                        return;
                    }
                }
                else if (Settings.BackupType == BackupType.Sysvol)
                {
                    // Sysvol backups need DRImageType set; any other backup type passes without
                    // further checks.
                    if (!Settings.DRImageType.HasValue)
                    {
                        results.AddResult(new ValidationResult(string.Format(LocalizedText.PropertyRequired, "Image Type"), typeof(BackupPolicy), "Settings", "DRImageTypeRequired", null));
                    }
                }
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Instances of types derived from BackupPolicy also pass this test; any other type
            // returns false.
            if (obj is BackupPolicy)
            {
                var policy = (BackupPolicy)obj;

                // A null BasicData, Device or Settings here matches any value on the other policy,
                // because the comparison is skipped.
                if (this.BasicData != null && !this.BasicData.Equals(policy.BasicData))
                {
                    return false;
                }
                if (this.Device != null && !this.Device.Equals(policy.Device))
                {
                    return false;
                }
                if (this.Settings != null && !this.Settings.Equals(policy.Settings))
                {
                    return false;
                }
                // Unlike the parts above, Schedule must be null on both or on neither before its
                // contents are compared.
                if ((this.Schedule == null && policy.Schedule != null) || (this.Schedule != null && policy.Schedule == null))
                {
                    return false;
                }
                if (this.Schedule != null && !this.Schedule.Equals(policy.Schedule))
                {
                    return false;
                }
                // A null list counts as equal to an empty one: null against zero items passes, but
                // null against two items returns false.
                if (this.Selections == null && policy.Selections != null && policy.Selections.Count > 0)
                {
                    return false;
                }
                if (this.Selections != null && this.Selections.Count > 0 && policy.Selections == null)
                {
                    return false;
                }
                // When both lists exist, their comparison is delegated to
                // BackupPolicySelection.AreSelectionsEqual.
                if (this.Selections != null && policy.Selections != null && !BackupPolicySelection.AreSelectionsEqual(this.Selections, policy.Selections))
                {
                    return false;
                }
                if ((this.CustomSelection == null && policy.CustomSelection != null) || (this.CustomSelection != null && policy.CustomSelection == null))
                {
                    return false;
                }
                // Custom selections are compared only by CustomSelectionId, not by any other
                // field.
                if (this.CustomSelection != null && policy.CustomSelection != null && this.CustomSelection.CustomSelectionId != policy.CustomSelection.CustomSelectionId)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
