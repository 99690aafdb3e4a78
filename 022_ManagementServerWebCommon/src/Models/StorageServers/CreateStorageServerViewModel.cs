/*
 * View model for a multi-step wizard that creates a storage server, with each input property
 * tagged with a ValidationStep number from 2 to 6. The constructor sets default values and builds
 * the fixed dropdown lists for the enum-backed fields. PopulatePropertiesFromStorageServer then
 * uses the inherited Url and ApiKey to read live data from the backup server: groups, enabled
 * storages and the backup port. The nested validator adds FluentValidation rules for these fields
 * on top of the rules of the base validator. Storage is a small private type that holds only the
 * path of each storage for the primary-storage dropdown.
 */
using System;
using System.Collections.Generic;
using ManagementServer.BackupServerClient.BackupServer;
using System.Linq;
using System.Linq.Expressions;
using ManagementServer.Common;
using ManagementServer.Web.Common.Models.Attributes;
using Microsoft.AspNetCore.Mvc.Rendering;
using FluentValidation;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.StorageServers
{
    public class CreateStorageServerViewModel : BaseStorageServerViewModel
    {
        public int CurrentStepIndex { get; set; }

        /// <summary>
        /// ServerAddress and ServerPort are the only properties tagged with step 2.
        /// </summary>
        [Display(Name = "Server address")]
        [ValidationStep(2)]
        public string ServerAddress { get; set; }

        [Display(Name = "Server port")]
        [ValidationStep(2)]
        public ushort ServerPort { get; set; }

        [Display(Name = "Enabled")]
        [UIHint(nameof(UIHints.YesNo))]
        [ValidationStep(4)]
        public bool Enabled { get; set; }

        [Display(Name = "Create storage server group for each user")]
        [UIHint(nameof(UIHints.YesNo))]
        [ValidationStep(3)]
        public bool CreateStorageServerGroupForEachUser { get; set; }

        /// <summary>
        /// Group is bound to a dropdown whose option values are the server's group names, taken
        /// from the Groups list that PopulatePropertiesFromStorageServer builds.
        /// </summary>
        [Display(Name = "Group")]
        [ValidationStep(3)]
        public string Group { get; set; }

        [Display(Name = "Group status")]        
        [ValidationStep(3)]
        public GroupStatus GroupStatus { get; set; }

        [Display(Name = "Group quota setting")]
        [ValidationStep(3)]
        public GroupQuotaSetting GroupQuotaSetting { get; set; }

        [Display(Name = "Group quota (megabytes)")]
        [ValidationStep (3)]
        public int GroupQuotaInMegabytes { get; set; }

        [Display(Name = "Group near quota percent")]
        [ValidationStep(3)]
        public short GroupNearQuotaPercent { get; set; }

        [Display(Name = "Group near quota action")]
        [ValidationStep(3)]
        public QuotaAction GroupNearQuotaAction { get; set; }

        [Display(Name = "Group at quota action")]
        [ValidationStep(3)]
        public QuotaAction GroupAtQuotaAction { get; set; }

        [Display(Name = "Group over quota action")]
        [ValidationStep(3)]
        public QuotaAction GroupOverQuotaAction { get; set; }

        [Display(Name = "Group over quota percent")]
        [ValidationStep(3)]
        public short GroupOverQuotaPercent { get; set; }

        [Display(Name = "Account status")]        
        [ValidationStep(4)]
        public AccountStatus AccountStatus { get; set; }

        [Display(Name = "Account license")]        
        [ValidationStep(4)]
        public LicenseStatus LicenseStatus { get; set; }

        [Display(Name = "Allow data access using master key")]
        [UIHint(nameof(UIHints.YesNo))]
        [ValidationStep(5)]
        public bool MasterKeyAccess { get; set; }

        [Display(Name = "User is required to enter a backup client license key")]
        [UIHint(nameof(UIHints.YesNo))]
        [ValidationStep(4)]
        public bool UserIsRequiredToEnterBackupClientLicenseKey { get; set; }

        [Display(Name = "Multiple computers allowed")]
        [UIHint(nameof(UIHints.YesNo))]
        [ValidationStep(4)]
        public bool MultipleComputersAllowed { get; set; }

        [Display(Name = "Number of computers")]
        [ValidationStep(4)]
        public short NumberOfComputers { get; set; }

        [Display(Name = "Restrict backups to primary storage")]
        [UIHint(nameof(UIHints.YesNo))]
        [ValidationStep(5)]
        public bool RestrictBackupsToPrimaryStorage { get; set; }

        [Display(Name = "Account quota setting")]
        [ValidationStep(4)]
        public QuotaSetting QuotaSetting { get; set; }

        [Display(Name = "Account quota (megabytes)")]
        [ValidationStep (4)]
        public int QuotaInMegabytes { get; set; }

        [Display(Name = "Account near quota percent")]
        [ValidationStep(4)]
        public short NearQuotaPercent { get; set; }

        [Display(Name = "Account near quota action")]
        [ValidationStep(4)]
        public QuotaAction NearQuotaAction { get; set; }

        [Display(Name = "Account at quota action")]
        [ValidationStep(4)]
        public QuotaAction AtQuotaAction { get; set; }

        [Display(Name = "Account over quota action")]
        [ValidationStep(4)]
        public QuotaAction OverQuotaAction { get; set; }

        [Display(Name = "Account over quota percent")]
        [ValidationStep(4)]
        public short OverQuotaPercent { get; set; }

        [Display(Name = "Restore window length")]
        [ValidationStep (5)]
        public short RestoreWindowLength { get; set; }

        [Display(Name = "Restore window type")]
        [ValidationStep (5)]
        public RestoreWindowType RestoreWindowType { get; set; }

        /// <summary>
        /// When this is left empty, PopulatePropertiesFromStorageServer fills it with the enabled
        /// storage that has the lowest Rank.
        /// </summary>
        [Display(Name = "Primary storage")]
        [ValidationStep (5)]
        public string PrimaryStoragePath { get; set; }



        /// <summary>
        /// The defaults are picked to pass the validator as they stand. Near-quota is 90, inside 1
        /// to 99, and over-quota is 110, inside 101 to 1000, for both account and group. One
        /// computer is allowed and the restore window is one month.
        /// DeleteAccountAfterGracePeriodDays starts at 60 while DeleteAccountAfterGracePeriod stays
        /// false, so the grace-period value is ready if that option is turned on.
        /// </summary>
        public CreateStorageServerViewModel()
        {
            Enabled = true;
            CreateStorageServerGroupForEachUser = true;
            Group = "Everyone";
            GroupStatus = GroupStatus.Active;

            AccountStatus = AccountStatus.Active;
            AtQuotaAction = QuotaAction.WarningWindow;
            GroupAtQuotaAction = QuotaAction.WarningWindow;

            LicenseStatus = LicenseStatus.Normal;
            MasterKeyAccess = false;
            UserIsRequiredToEnterBackupClientLicenseKey = false;
            MultipleComputersAllowed = false;
            NumberOfComputers = 1;
            RestrictBackupsToPrimaryStorage = false;

            QuotaSetting = QuotaSetting.Custom;
            QuotaInMegabytes = 200;
            NearQuotaAction = QuotaAction.ReportWarning;
            NearQuotaPercent = 90;
            OverQuotaAction = QuotaAction.DisableBackup;
            OverQuotaPercent = 110;
            GroupQuotaSetting = GroupQuotaSetting.Off;
            GroupQuotaInMegabytes = 200;
            GroupNearQuotaAction = QuotaAction.ReportWarning;
            GroupNearQuotaPercent = 90;
            GroupOverQuotaAction = QuotaAction.DisableBackup;
            GroupOverQuotaPercent = 110;
            RestoreWindowLength = 1;
            RestoreWindowType = RestoreWindowType.Months;
            // DeleteAccountAfterGracePeriodDays, DisplayTermsAndConditions and TermsAndConditions
            // are declared further down but are still assigned here, in the constructor.
            DeleteAccountAfterGracePeriodDays = 60;
            DisplayTermsAndConditions = false;
            // TermsAndConditions starts as an empty string rather than null; its DisplayFormat
            // attribute keeps it empty after model binding too.
            TermsAndConditions = String.Empty;

            // Each SelectList uses "Value" as the data value field and "Text" as the data text
            // field. Each option value is the enum member's name from ToString, so a posted value
            // such as "Active" binds back to the matching enum member.
            GroupStatuses = new SelectList(
                 new SelectListItem[]
                 {
                     new SelectListItem { Text = "Active", Value = GroupStatus.Active.ToString() },
                     new SelectListItem { Text = "Deleted", Value = GroupStatus.Deleted.ToString() }
                 },
                 "Value",
                 "Text"
             );

            AccountStatuses = new SelectList(
                 new SelectListItem[]
                 {
                     new SelectListItem { Text = "Pending", Value = AccountStatus.Pending.ToString() },
                     new SelectListItem { Text = "Active", Value = AccountStatus.Active.ToString() },
                     new SelectListItem { Text = "Deleted", Value = AccountStatus.Deleted.ToString() }
                 },
                 "Value",
                 "Text"
             );

            QuotaActions = new SelectList(
                 new SelectListItem[]
                 {
                     new SelectListItem { Text = "No Action", Value = QuotaAction.NoAction.ToString() },
                     new SelectListItem { Text = "Report Warning", Value = QuotaAction.ReportWarning.ToString() },
                     new SelectListItem { Text = "Warning Window", Value = QuotaAction.WarningWindow.ToString() },
                     new SelectListItem { Text = "Disable Backup", Value = QuotaAction.DisableBackup.ToString() }
                 },
                 "Value",
                 "Text"
             );

            LicenseStatuses = new SelectList(
                 new SelectListItem[]
                 {
                     new SelectListItem { Text = "Evaluation", Value = LicenseStatus.Evaluation.ToString() },
                     new SelectListItem { Text = "Normal", Value = LicenseStatus.Normal.ToString() },
                 },
                 "Value",
                 "Text"
             );

            RestoreWindowTypes = new SelectList(
                 new SelectListItem[]
                 {
                     new SelectListItem { Text = "Days", Value = RestoreWindowType.Days.ToString() },
                     new SelectListItem { Text = "Weeks", Value = RestoreWindowType.Weeks.ToString() },
                     new SelectListItem { Text = "Months", Value = RestoreWindowType.Months.ToString() }
                 },
                 "Value",
                 "Text"
             );

            QuotaSettings = new SelectList(
                 new SelectListItem[]
                 {
                     new SelectListItem { Text = "No Quota", Value = QuotaSetting.NoQuota.ToString() },
                     new SelectListItem { Text = "Group", Value = QuotaSetting.Group.ToString() },
                     new SelectListItem { Text = "Custom", Value = QuotaSetting.Custom.ToString() }
                 },
                 "Value",
                 "Text"
             );

            GroupQuotaSettings = new SelectList(
                 new SelectListItem[]
                 {
                     new SelectListItem { Text = "Off", Value = GroupQuotaSetting.Off.ToString() },
                     new SelectListItem { Text = "On", Value = GroupQuotaSetting.On.ToString() }
                 },
                 "Value",
                 "Text"
             );
        }

        /// <summary>
        /// This must be called after Url and ApiKey are set, because it builds a new
        /// BackupServerClient from them on every call. It fills the Groups and PrimaryStoragePaths
        /// dropdowns, may choose a default primary storage, and replaces ServerPort with the
        /// server's configured backup port.
        /// </summary>
        public void PopulatePropertiesFromStorageServer()
        {
            var client = new ManagementServer.BackupServerClient.BackupServerClient(Url, ApiKey);

            // Each group is cut down to an anonymous object that holds only Name, so the group
            // name is both the value and the text of each option.
            var groups = client.Groups
                .OrderBy(x => x.Name)
                .Select(x => new { x.Name }).ToList();
            Groups = new SelectList(groups, "Name", "Name");

            // Only enabled storages are offered, ordered by Rank, and each is copied into the
            // private Storage type with just its Path.
            var storages = client.Storages
                .Where(x => x.Enabled == true)
                .OrderBy(x => x.Rank)
                .Select(x => new Storage() { Path = x.Path })
                .ToList();

            // A path that is already set, for example one that was posted back, is kept. Otherwise
            // the first storage in Rank order becomes the default. If no storage is enabled, the
            // path stays empty and the validator's NotEmpty rule on PrimaryStoragePath rejects it.
            if (String.IsNullOrEmpty(PrimaryStoragePath))
            {
                var firstStorage = storages.FirstOrDefault();
                if (firstStorage != null)
                {
                    PrimaryStoragePath = firstStorage.Path;
                }
            }

            PrimaryStoragePaths = new SelectList(storages, "Path", "Path");

            // Reads the "Backup Port" key from the "Configuration" section of the server's ini
            // file. SingleOrDefault throws if the key has more than one value and returns null if
            // it has none. UInt16.Parse then throws on null or on text that is not a number from 0
            // to 65535.
            var configurationValue = client.IniFile.ByKey("Configuration", "Backup Port").GetValue().Values.SingleOrDefault();
            ServerPort = UInt16.Parse(configurationValue);
        }

        /// <summary>
        /// These lists are filled once in the constructor and are never changed by
        /// PopulatePropertiesFromStorageServer.
        /// </summary>
        public IEnumerable<SelectListItem> GroupStatuses { get; set; }
        public IEnumerable<SelectListItem> AccountStatuses { get; set; }
        public IEnumerable<SelectListItem> QuotaActions { get; set; }
        public IEnumerable<SelectListItem> LicenseStatuses { get; set; }
        public IEnumerable<SelectListItem> RestoreWindowTypes { get; set; }
        public IEnumerable<SelectListItem> QuotaSettings { get; set; }
        public IEnumerable<SelectListItem> GroupQuotaSettings { get; set; }

        /// <summary>
        /// Step 5 holds this option and its day count; the day count is validated whether or not
        /// this option is true.
        /// </summary>
        [Display(Name = "Delete account after a grace period since the account was disabled")]
        [UIHint(nameof(UIHints.YesNo))]
        [ValidationStep(5)]
        public bool DeleteAccountAfterGracePeriod { get; set; }

        [Display(Name = "Grace period (in days) before account is deleted")]
        [ValidationStep(5)]
        public short DeleteAccountAfterGracePeriodDays { get; set; }

        /// <summary>
        /// This flag, tagged with step 6, controls whether the validator requires
        /// TermsAndConditions.
        /// </summary>
        [Display(Name = "Display terms and conditions")]
        [UIHint(nameof(UIHints.YesNo))]
        [ValidationStep(6)]
        public bool DisplayTermsAndConditions { get; set; }

        [Display(Name = "Terms and conditions")]
        [DisplayFormat(ConvertEmptyStringToNull = false)]
        [ValidationStep(6)]
        public string TermsAndConditions { get; set; }


        /// <summary>
        /// The constructor chains to base(), so the rules of BaseStorageServerViewModelValidator
        /// are registered before the rules added here.
        /// </summary>
        public class CreateStorageServerViewModelValidator : BaseStorageServerViewModelValidator<CreateStorageServerViewModel>
        {
            public CreateStorageServerViewModelValidator() : base()
            {
                RuleFor(x => x.ServerAddress)
                    .NotEmpty()
                    .MaximumLength(64);

                // The ushort is cast to int so it can be checked against int bounds. NotEmpty
                // rejects the default value 0, so only ports from 1 to 65535 pass even though the
                // range starts at 0.
                RuleFor(x => (int)x.ServerPort)
                    .NotEmpty()
                    .InclusiveBetween(0, 65535);

                RuleFor(x => x.Group)
                    .NotEmpty()
                    .MaximumLength(128);

                // IsInEnum rejects numeric values that bind to none of the declared enum members,
                // for example an integer posted in place of a member name.
                RuleFor(x => x.GroupStatus)
                    .IsInEnum();

                RuleFor(x => x.GroupQuotaSetting)
                    .IsInEnum();

                // The only check on the quota size is NotEmpty, so 0 fails and any other int
                // passes, including negative values.
                RuleFor(x => x.GroupQuotaInMegabytes)
                    .NotEmpty();

                // Near-quota percentages must be strictly below 100, and over-quota percentages
                // must be strictly above 100. With the defaults, 90 passes the first rule and 110
                // passes the second.
                RuleFor(x => (int)x.GroupNearQuotaPercent)
                    .NotEmpty()
                    .InclusiveBetween(1, 99);

                RuleFor(x => x.GroupNearQuotaAction)
                    .IsInEnum();

                RuleFor(x => x.GroupAtQuotaAction)
                    .IsInEnum();

                RuleFor(x => x.GroupOverQuotaAction)
                    .IsInEnum();

                RuleFor(x => (int)x.GroupOverQuotaPercent)
                    .NotEmpty()
                    .InclusiveBetween(101, 1000);

                RuleFor(x => x.AccountStatus)
                    .IsInEnum();

                RuleFor(x => x.LicenseStatus)
                    .IsInEnum();

                // NotEmpty fails for 0, so the allowed count is 1 to 5000 even though the range
                // starts at 0. The default of 1 passes.
                RuleFor(x => (int)x.NumberOfComputers)
                    .NotEmpty()
                    .InclusiveBetween(0, 5000);

                RuleFor(x => x.QuotaSetting)
                    .IsInEnum();

                RuleFor(x => x.QuotaInMegabytes)
                    .NotEmpty();

                RuleFor(x => (int)x.NearQuotaPercent)
                    .NotEmpty()
                    .InclusiveBetween(1, 99);

                RuleFor(x => x.NearQuotaAction)
                    .IsInEnum();

                RuleFor(x => x.AtQuotaAction)
                    .IsInEnum();

                RuleFor(x => x.OverQuotaAction)
                    .IsInEnum();

                RuleFor(x => (int)x.OverQuotaPercent)
                    .NotEmpty()
                    .InclusiveBetween(101, 1000);

                // The restore window length must be from 1 to 2000. The unit comes from
                // RestoreWindowType, so the default of 1 means one month.
                RuleFor(x => (int)x.RestoreWindowLength)
                    .NotEmpty()
                    .InclusiveBetween(1, 2000);

                RuleFor(x => x.RestoreWindowType)
                     .IsInEnum();

                RuleFor(x => x.PrimaryStoragePath)
                     .NotEmpty();

                // The upper bound equals the short maximum, so the range check can only fail below
                // zero. NotEmpty rejects 0, so a grace period of zero days fails. The default of
                // 60 passes.
                RuleFor(x => (int)x.DeleteAccountAfterGracePeriodDays)
                    .NotEmpty()
                    .InclusiveBetween(0, Int16.MaxValue);

                // TermsAndConditions is checked only when DisplayTermsAndConditions is true.
                // Otherwise an empty string is accepted.
                When(x => x.DisplayTermsAndConditions == true, () =>
                {
                    RuleFor(x => x.TermsAndConditions)
                        .NotEmpty();
                });
            }
        }

        /// <summary>
        /// Storage has an internal setter, and PopulatePropertiesFromStorageServer sets Path
        /// through an object initializer. Instances are used only as the source of the
        /// PrimaryStoragePaths SelectList, which reads their "Path" property for both the option
        /// value and the option text.
        /// </summary>
        private class Storage
        {
            public string Path { get; internal set; }
        }
    }
}
