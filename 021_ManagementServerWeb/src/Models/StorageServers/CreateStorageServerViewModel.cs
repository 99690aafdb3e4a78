/*
 * Backs a form that collects the settings for a new storage server, account and group. The
 * constructor fills in default values and the fixed option lists for the dropdowns. Each field
 * carries a ValidationStep number from 2 to 6, which splits the fields into groups.
 * PopulatePropertiesFromStorageServer contacts the backup server through the inherited Url and
 * ApiKey to load the group list, the storage choices and the port. The nested FluentValidation
 * validator then checks the posted values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;
using FluentValidation;
using ManagementServer.BackupServerClient.BackupServer;
using ManagementServer.BackupServerClient.WebApplication.Models;
using ManagementServer.Web.Models.Attributes;
using BackupServer = ManagementServer.BackupServerClient.BackupServerClient;

namespace ManagementServer.Web.Models.StorageServers
{
    public class CreateStorageServerViewModel : BaseStorageServerViewModel
    {
        /// <summary>
        /// Several defaults are chosen to fall inside the validator's ranges. For example, near 90
        /// is within 1–99, over 110 is within 101–1000, and a restore length of 1 is within 1–2000.
        /// </summary>
        public CreateStorageServerViewModel()
        {
            // set some defaults
            Enabled = true;
            CreateStorageServerGroupForEachUser = true;
            Group = "Everyone";
            GroupStatusId = "Active";
            AccountStatusId = "Active";
            AtQuotaActionId = "Warning Window";
            GroupAtQuotaActionId = "Warning Window";
            LicenseStatusId = "Normal";
            // The action defaults Report Warning, Warning Window and Disable Backup all appear in
            // the QuotaActions list built below.
            MasterKeyAccess = false;
            UserIsRequiredToEnterBackupClientLicenseKey = false;
            MultipleComputersAllowed = false;
            NumberOfComputers = 1;
            RestrictBackupsToPrimaryStorage = false;
            QuotaSettingId = "Custom";
            QuotaInMegabytes = 200;
            NearQuotaActionId = "Report Warning";
            // NearQuotaPercent must stay between 1 and 99 and OverQuotaPercent between 101 and
            // 1000, so near stays below 100 and over stays above it.
            NearQuotaPercent = 90;
            OverQuotaActionId = "Disable Backup";
            OverQuotaPercent = 110;
            GroupQuotaSettingId = "Custom";
            GroupQuotaInMegabytes = 200;
            GroupNearQuotaActionId = "Report Warning";
            GroupNearQuotaPercent = 90;
            GroupOverQuotaActionId = "Disable Backup";
            GroupOverQuotaPercent = 110;
            RestoreWindowLength = 1;
            RestoreWindowTypeId = "Months";
            // Only the day count gets a default. The DeleteAccountAfterGracePeriod flag is not set
            // here, so it stays false.
            DeleteAccountAfterGracePeriodDays = 60;
            DisplayTermsAndConditions = false;
            // Empty terms pass validation because the TermsAndConditions rule runs only when
            // DisplayTermsAndConditions is true, and that is false by default.
            TermsAndConditions = string.Empty;

            // SelectList reads the named Value and Text properties of each item. Because both are
            // the same here, the posted value equals the visible label.
            GroupStatuses = new SelectList(new[]
            {
                new SelectListItem
                {
                    Text = "Active",
                    Value = "Active"
                },
                new SelectListItem
                {
                    Text = "Deleted",
                    Value = "Deleted"
                }
            }, "Value", "Text");

            AccountStatuses = new SelectList(new[]
            {
                new SelectListItem
                {
                    Text = "Pending",
					Value = "Pending"
                },
                new SelectListItem
                {
                    Text = "Active",
                    Value = "Active"
                },
                new SelectListItem
                {
                    Text = "Deleted",
                    Value = "Deleted"
                }
            }, "Value", "Text");

            // One list of four action names, also used by the default near, at and over actions
            // above.
            QuotaActions = new SelectList(new[]
            {
                new SelectListItem
                {
                    Text = "No Action",
                    Value = "No Action"
                },
                new SelectListItem
                {
                    Text = "Report Warning",
                    Value = "Report Warning"
                },
                new SelectListItem
                {
                    Text = "Warning Window",
                    Value = "Warning Window"
                },
                new SelectListItem
                {
                    Text = "Disable Backup",
                    Value = "Disable Backup"
                }
            }, "Value", "Text");

            LicenseStatuses = new SelectList(new[]
            {
                new SelectListItem
                {
                    Text = "Evaluation",
                    Value = "Evaluation"
                },
                new SelectListItem
                {
                    Text = "Normal",
                    Value = "Normal"
                }
            }, "Value", "Text");

            RestoreWindowTypes = new SelectList(new[]
            {
                new SelectListItem
                {
                    Text = "Days",
                    Value = "Days"
                },
                new SelectListItem
                {
                    Text = "Weeks",
                    Value = "Weeks"
                },
                new SelectListItem
                {
                    Text = "Months",
                    Value = "Months"
                }
            }, "Value", "Text");

            QuotaSettings = new SelectList(new[]
            {
                new SelectListItem
                {
                    Text = "No Quota",
                    Value = "No Quota"
                },
                new SelectListItem
                {
                    Text = "Group",
                    Value = "Group"
                },
                new SelectListItem
                {
                    Text = "Custom",
                    Value = "Custom"
                }
            }, "Value", "Text");

            // This list offers only Off and On.
            GroupQuotaSettings = new SelectList(new[]
            {
                new SelectListItem
                {
                    Text = "Off",
                    Value = "Off"
                },
                new SelectListItem
                {
                    Text = "On",
                    Value = "On"
                }
            }, "Value", "Text");
        }

        /// <summary>
        /// Unlike the form fields below, this property has no Display or ValidationStep attribute.
        /// </summary>
        public int CurrentStepIndex { get; set; }

        /// <summary>
        /// Must be non-empty and at most 64 characters.
        /// </summary>
        [Display(Name = "Server address")]
        [ValidationStep(2)]
        public string ServerAddress { get; set; }

        /// <summary>
        /// PopulatePropertiesFromStorageServer overwrites this with the port read from the server's
        /// ini file.
        /// </summary>
        [Display(Name = "Server port")]
        [ValidationStep(2)]
        public ushort ServerPort { get; set; }

        /// <summary>
        /// Tagged with step 4 even though it is declared among the step 2 fields.
        /// </summary>
        [Display(Name = "Enabled")]
        [UIHint("YesNo")]
        [ValidationStep(4)]
        public bool Enabled { get; set; }

        [Display(Name = "Create storage server group for each user")]
        [UIHint("YesNo")]
        [ValidationStep(3)]
        public bool CreateStorageServerGroupForEachUser { get; set; }

        /// <summary>
        /// Defaults to Everyone. It must be non-empty and at most 128 characters.
        /// </summary>
        [Display(Name = "Group")]
        [ValidationStep(3)]
        public string Group { get; set; }

        [Display(Name = "Group status")]
        [ValidationStep(3)]
        public string GroupStatusId { get; set; }

        [Display(Name = "Group quota setting")]
        [ValidationStep(3)]
        public string GroupQuotaSettingId { get; set; }

        /// <summary>
        /// NotEmpty on an int rejects 0, and there is no upper limit.
        /// </summary>
        [Display(Name = "Group quota (megabytes)")]
        [ValidationStep(3)]
        public int GroupQuotaInMegabytes { get; set; }

        [Display(Name = "Group near quota percent")]
        [ValidationStep(3)]
        public short GroupNearQuotaPercent { get; set; }

        [Display(Name = "Group near quota action")]
        [ValidationStep(3)]
        public string GroupNearQuotaActionId { get; set; }

        [Display(Name = "Group at quota action")]
        [ValidationStep(3)]
        public string GroupAtQuotaActionId { get; set; }

        [Display(Name = "Group over quota action")]
        [ValidationStep(3)]
        public string GroupOverQuotaActionId { get; set; }

        /// <summary>
        /// Must be between 101 and 1000, so the over-quota threshold always lies above 100.
        /// </summary>
        [Display(Name = "Group over quota percent")]
        [ValidationStep(3)]
        public short GroupOverQuotaPercent { get; set; }

        [Display(Name = "Account status")]
        [ValidationStep(4)]
        public string AccountStatusId { get; set; }

        [Display(Name = "Account license")]
        [ValidationStep(4)]
        public string LicenseStatusId { get; set; }

        /// <summary>
        /// Tagged with step 5, unlike the other yes/no account options, which use step 4.
        /// </summary>
        [Display(Name = "Allow data access using master key")]
        [UIHint("YesNo")]
        [ValidationStep(5)]
        public bool MasterKeyAccess { get; set; }

        [Display(Name = "User is required to enter a backup client license key")]
        [UIHint("YesNo")]
        [ValidationStep(4)]
        public bool UserIsRequiredToEnterBackupClientLicenseKey { get; set; }

        [Display(Name = "Multiple computers allowed")]
        [UIHint("YesNo")]
        [ValidationStep(4)]
        public bool MultipleComputersAllowed { get; set; }

        /// <summary>
        /// The validator range is 0–5000, but NotEmpty rejects the default 0, so the accepted
        /// values are 1–5000.
        /// </summary>
        [Display(Name = "Number of computers")]
        [ValidationStep(4)]
        public short NumberOfComputers { get; set; }

        [Display(Name = "Restrict backups to primary storage")]
        [UIHint("YesNo")]
        [ValidationStep(5)]
        public bool RestrictBackupsToPrimaryStorage { get; set; }

        [Display(Name = "Account quota setting")]
        [ValidationStep(4)]
        public string QuotaSettingId { get; set; }

        [Display(Name = "Account quota (megabytes)")]
        [ValidationStep(4)]
        public int QuotaInMegabytes { get; set; }

        [Display(Name = "Account near quota percent")]
        [ValidationStep(4)]
        public short NearQuotaPercent { get; set; }

        [Display(Name = "Account near quota action")]
        [ValidationStep(4)]
        public string NearQuotaActionId { get; set; }

        [Display(Name = "Account at quota action")]
        [ValidationStep(4)]
        public string AtQuotaActionId { get; set; }

        [Display(Name = "Account over quota action")]
        [ValidationStep(4)]
        public string OverQuotaActionId { get; set; }

        [Display(Name = "Account over quota percent")]
        [ValidationStep(4)]
        public short OverQuotaPercent { get; set; }

        /// <summary>
        /// Allowed values are 1–2000, counted in the unit chosen by RestoreWindowTypeId.
        /// </summary>
        [Display(Name = "Restore window length")]
        [ValidationStep(5)]
        public short RestoreWindowLength { get; set; }

        [Display(Name = "Restore window type")]
        [ValidationStep(5)]
        public string RestoreWindowTypeId { get; set; }

        /// <summary>
        /// If left empty, this is filled with the first enabled storage by rank when the server
        /// data is loaded.
        /// </summary>
        [Display(Name = "Primary storage")]
        [ValidationStep(5)]
        public string PrimaryStoragePath { get; set; }

        public IEnumerable<SelectListItem> GroupStatuses { get; set; }

        public IEnumerable<SelectListItem> AccountStatuses { get; set; }

        public IEnumerable<SelectListItem> QuotaActions { get; set; }

        public IEnumerable<SelectListItem> LicenseStatuses { get; set; }

        public IEnumerable<SelectListItem> RestoreWindowTypes { get; set; }

        public IEnumerable<SelectListItem> QuotaSettings { get; set; }

        public IEnumerable<SelectListItem> GroupQuotaSettings { get; set; }


        /// <summary>
        /// This flag has no validation rule, and the day count below is validated whether or not
        /// the flag is set.
        /// </summary>
        [Display(Name = "Delete account after a grace period since the account was disabled")]
        [UIHint("YesNo")]
        [ValidationStep(5)]
        public bool DeleteAccountAfterGracePeriod { get; set; }


        /// <summary>
        /// Zero is rejected by NotEmpty, and the short type already caps the value at 32767, so the
        /// accepted range is 1–32767.
        /// </summary>
        [Display(Name = "Grace period (in days) before account is deleted")]
        [ValidationStep(5)]
        public short DeleteAccountAfterGracePeriodDays { get; set; }

        [Display(Name = "Display terms and conditions")]
        [UIHint("YesNo")]
        [ValidationStep(6)]
        public bool DisplayTermsAndConditions { get; set; }

        /// <summary>
        /// AllowHtml lets the posted text contain markup without MVC request validation rejecting
        /// it. ConvertEmptyStringToNull = false keeps an empty post as an empty string instead of
        /// null.
        /// </summary>
        [Display(Name = "Terms and conditions")]
        [DisplayFormat(ConvertEmptyStringToNull = false)]
        [ValidationStep(6)]
        [AllowHtml]
        public string TermsAndConditions { get; set; }

        /// <summary>
        /// Makes live calls to the backup server, so Url and ApiKey must be set first. It fills
        /// Groups, PrimaryStoragePaths and ServerPort, and sets PrimaryStoragePath only when it is
        /// empty.
        /// </summary>
        public void PopulatePropertiesFromStorageServer()
        {
            var backupServerClient = new BackupServer(Url, ApiKey);
            // Groups are sorted by name and projected to a single Name member, so the SelectList
            // uses the name as both value and label.
            var groups = from x in backupServerClient.Groups orderby x.Name select new {Name = x.Name};
            Groups = new SelectList(groups.ToList(), "Name", "Name");

            // Only enabled storages are kept, sorted by ascending Rank and copied into the nested
            // Storage type.
            var storages = from x in backupServerClient.Storages where x.Enabled orderby x.Rank select new Storage {Path = x.Path};
            var storageList = storages.ToList();
            // A path already posted by the user is kept. When the path is empty, storages ranked 1
            // and 2 give the rank-1 path.
            if (String.IsNullOrEmpty(PrimaryStoragePath))
            {
                var defaultStorage = storageList.FirstOrDefault();
                // With no enabled storage the path stays empty, and the PrimaryStoragePath
                // NotEmpty rule then fails.
                if (defaultStorage != null)
                {
                    PrimaryStoragePath = defaultStorage.Path;
                }
            }

            PrimaryStoragePaths = new SelectList(storageList, "Path", "Path");

            // Reads the Backup Port key in the Configuration section of the server's ini file.
            var port = backupServerClient.IniFile.ByKey("Configuration", "Backup Port").GetValue();
            // SingleOrDefault returns null when the key has no value and throws when it has more
            // than one.
            var value = port.Values.SingleOrDefault();
            // Parse throws on null or non-numeric text and on numbers above 65535, so a bad ini
            // entry stops this method.
            ServerPort = UInt16.Parse(value);
        }

        #region Nested type: CreateStorageServerViewModelValidator

        /// <summary>
        /// Adds this form's rules on top of the base validator. RuleFor&lt;int&gt; widens short and
        /// ushort properties to int so the int bounds of InclusiveBetween apply.
        /// </summary>
        public class CreateStorageServerViewModelValidator : BaseStorageServerViewModelValidator<CreateStorageServerViewModel>
        {
            public CreateStorageServerViewModelValidator()
            {
                RuleFor(x => x.ServerAddress)
                    .NotEmpty()
                    .MaximumLength(64);

                // NotEmpty rejects 0, so the accepted range is 1–65535. The upper bound always
                // holds for a ushort.
                RuleFor<int>(x => x.ServerPort)
                    .NotEmpty()
                    .InclusiveBetween(0, 65535);

                RuleFor( x => x.Group )
                    .NotEmpty()
                    .MaximumLength(128);

                RuleFor( x => x.GroupStatusId )
                    .NotEmpty();

                RuleFor( x => x.GroupQuotaSettingId )
                    .NotEmpty();

                // Rejects 0 megabytes and sets no upper limit.
                RuleFor(x => x.GroupQuotaInMegabytes)
                    .NotEmpty();

                // Must be between 1 and 99, so the near-quota threshold stays below the full
                // quota.
                RuleFor<int>(x => x.GroupNearQuotaPercent)
                    .NotEmpty()
                    .InclusiveBetween(1, 99);

                RuleFor(x => x.GroupNearQuotaActionId)
                    .NotEmpty();

                RuleFor(x => x.GroupAtQuotaActionId)
                    .NotEmpty();

                RuleFor(x => x.GroupOverQuotaActionId)
                    .NotEmpty();

                RuleFor<int>(x => x.GroupOverQuotaPercent)
                    .NotEmpty()
                    .InclusiveBetween(101, 1000);

                RuleFor( x => x.AccountStatusId )
                    .NotEmpty();

                RuleFor( x => x.LicenseStatusId )
                    .NotEmpty();

                // NotEmpty rejects 0 despite the lower bound of 0, so at least one computer is
                // required.
                RuleFor<int>( x => x.NumberOfComputers )
                    .NotEmpty()
                    .InclusiveBetween(0, 5000);

                RuleFor( x => x.QuotaSettingId )
                    .NotEmpty();

                RuleFor(x => x.QuotaInMegabytes)
                    .NotEmpty();

                RuleFor<int>(x => x.NearQuotaPercent)
                    .NotEmpty()
                    .InclusiveBetween(1, 99);

                RuleFor(x => x.NearQuotaActionId)
                    .NotEmpty();

                RuleFor(x => x.AtQuotaActionId)
                    .NotEmpty();

                RuleFor(x => x.OverQuotaActionId)
                    .NotEmpty();

                RuleFor<int>(x => x.OverQuotaPercent)
                    .NotEmpty()
                    .InclusiveBetween(101, 1000);

                // A restore window must be 1–2000 units long.
                RuleFor<int>( x => x.RestoreWindowLength )
                    .NotEmpty()
                    .InclusiveBetween(1, 2000);

                RuleFor( x => x.RestoreWindowTypeId )
                    .NotEmpty();

                // Fails when PopulatePropertiesFromStorageServer found no enabled storage and the
                // user chose none.
                RuleFor(x => x.PrimaryStoragePath)
                    .NotEmpty();

                // Zero is rejected by NotEmpty, and the upper bound can never fail for a short.
                RuleFor<int>(x => x.DeleteAccountAfterGracePeriodDays)
                    .NotEmpty()
                    .InclusiveBetween(0, Int16.MaxValue);

                // When applies only to this rule, so the terms text is required only when
                // DisplayTermsAndConditions is true.
                RuleFor(x => x.TermsAndConditions)
                    .NotEmpty()
                    .When(x => x.DisplayTermsAndConditions);
            }
        }

        #endregion

        #region Nested type: Storage

        /// <summary>
        /// Serves as the projection target for the storage query. Its Path property supplies both
        /// value and label in PrimaryStoragePaths.
        /// </summary>
        class Storage
        {
            public string Path { get; internal set; }
        }

        #endregion
    }
}
