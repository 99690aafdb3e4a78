/*
 * Holds the fields of an account edit form, each labeled by its Display name, plus two select
 * lists for choosing a group and a primary storage. Groups and Storages stay null until
 * GetGroupsAndStoragesFromStorageServer runs, so it must be called before the form is rendered.
 * That method asks a backup server client for the choices, and the GroupId and PrimaryStorageId
 * values select among them.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using ManagementServer.Common;
using ManagementServer.Service.BLL.Repository;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace ManagementServer.Web.Common.Models.CloudStorageAccounts
{
    /// <summary>
    /// Edit form of an account on the company's own backup server: the backup server user's
    /// settings, with its group and primary storage chosen from those the backup server has.
    /// </summary>
    public class EditCloudStorageAccountViewModel
    {
        public long CloudStorageAccountId { get; set; }

        [Display(Name = "Username")]
        public string Username { get; set; }

        [Display(Name = "Backup client license key")]
        public string BackupClientLicenseKey { get; set; }

        [Display(Name = "Enabled")]
        [UIHint(nameof(UIHints.YesNo))]
        public bool Enabled { get; set; }

        [Display(Name = "Status")]
        public AccountStatus Status { get; set; }

        [Display(Name = "License")]
        public LicenseStatus License { get; set; }

        [Display(Name = "Group")]
        public string Group { get; set; }

        /// <summary>
        /// Shares the "Group" label with Group, but this is the value bound to the Groups list,
        /// whose item values are group ids.
        /// </summary>
        [Display(Name = "Group")]
        public long GroupId { get; set; }

        [Display(Name = "Allow data access using master key")]
        [UIHint(nameof(UIHints.YesNo))]
        public bool AllowDataAccessUsingMasterKey { get; set; }

        [Display(Name = "Restrict backups to primary storage")]
        [UIHint(nameof(UIHints.YesNo))]
        public bool RestrictBackupsToPrimaryStorage { get; set; }

        /// <summary>
        /// Bound to the Storages list, whose item values are StorageId, so this must hold one of
        /// those ids to show a selection.
        /// </summary>
        [Display(Name = "Primary storage")]
        public long PrimaryStorageId { get; set; }

        [Display(Name = "User data directory name")]
        public string UserDataDirectoryName { get; set; }

        [Display(Name = "Maximum number of computers")]
        public short MaximumNumberOfComputers { get; set; }

        [Display(Name = "Quota setting")]
        public QuotaSetting QuotaSetting { get; set; }

        [Display(Name = "Quota (megabytes)")]
        public int QuotaInMegabytes { get; set; }

        [Display(Name = "Near quota percent")]
        public short NearQuotaPercent { get; set; }

        [Display(Name = "Near quota action")]
        public QuotaAction NearQuotaAction { get; set; }

        [Display(Name = "At quota action")]
        public QuotaAction AtQuotaAction { get; set; }

        [Display(Name = "Over quota percent")]
        public short OverQuotaPercent { get; set; }

        [Display(Name = "Over quota action")]
        public QuotaAction OverQuotaAction { get; set; }

        [Display(Name = "Restore window length")]
        public short RestoreWindowLength { get; set; }

        [Display(Name = "Restore window type")]
        public RestoreWindowType RestoreWindowType { get; set; }

        /// <summary>
        /// Null until GetGroupsAndStoragesFromStorageServer fills it.
        /// </summary>
        public IEnumerable<SelectListItem> Groups { get; set; }

        public IEnumerable<SelectListItem> Storages { get; set; }

        /// <summary>
        /// Lists the groups and storages of the backup server the accounts are created on (the
        /// default storage server, as UpdateCloudStorageAccount uses), storages in rank order.
        /// </summary>
        public void GetGroupsAndStoragesFromStorageServer(IStorageServerRepository storageServerRepository)
        {
            var storageServer = storageServerRepository.GetStorageServer();
            // The client is built from the stored server's Url and ApiKey, and each call creates a
            // new client.
            var client = new BackupServerClient.BackupServerClient(storageServer.Url, storageServer.ApiKey);

            // SelectList reads "GroupId" and "Name" by reflection from each group object, so these
            // strings must match its property names; the order by name is applied before ToList.
            Groups = new SelectList(client.Groups.OrderBy(x => x.Name).ToList(), "GroupId", "Name");
            // Storages sort by Rank in ascending order and show their Path as the text, with
            // StorageId as the value.
            Storages = new SelectList(client.Storages.OrderBy(x => x.Rank).ToList(), "StorageId", "Path");
        }
    }
}
