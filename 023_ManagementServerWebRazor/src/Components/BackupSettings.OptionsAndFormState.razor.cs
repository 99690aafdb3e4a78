/*
 * Holds the option lists and form state for the backup settings editing window. Each enum-backed
 * list is built once per component instance from the enum's values. Some lists are SelectListItem
 * pairs of display text and member name, so dropdowns bind plain strings that map back to the enum
 * through the member name.
 */
using Blazored.FluentValidation;
using ManagementServer.Common.Extensions;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Common.Models.Jobs.Settings;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.Blazor;

namespace ManagementServer.Web.Razor.Components
{
    public partial class BackupSettings : EditableContextWindow<Web.Common.Models.Jobs.Settings.BackupSettings>
    {
        /// <summary>
        /// Value holds the enum member name rather than the display text, so the string in
        /// retentionType below can match an entry here exactly.
        /// </summary>
        private readonly List<SelectListItem> retentionTypes = Enum.GetValues(typeof(Web.Common.Models.Jobs.Settings.RetentionTypes)).Cast<Web.Common.Models.Jobs.Settings.RetentionTypes>().Select(x => new SelectListItem() { Text = x.GetDisplayName(), Value = x.ToString() }).ToList();

        /// <summary>
        /// Both form-visibility flags start true, so the notification and retention sections begin
        /// shown.
        /// </summary>
        private bool displayNotificationForm = true;
        /// <summary>
        /// Declared as byte, so any period held here stays within 0 to 255; it starts at 30.
        /// </summary>
        private byte previousRetentionPeriod = 30;
        /// <summary>
        /// Stored by member name to line up with the Value strings in retentionTypes, with
        /// days-based retention as the default.
        /// </summary>
        private string retentionType = Web.Common.Models.Jobs.Settings.RetentionTypes.RetentionWithDays.ToString();
        private bool displayRetentionForm = true;

        public List<BackupVerifyMode> BackupVerifyModes { get; set; } = Enum.GetValues(typeof(BackupVerifyMode)).Cast<BackupVerifyMode>().ToList();
        public List<AfterBackupAction> AfterBackupActions { get; set; } = Enum.GetValues(typeof(AfterBackupAction)).Cast<AfterBackupAction>().ToList();
        public List<BackupWriteMode> BackupWriteModes { get; set; } = Enum.GetValues(typeof(BackupWriteMode)).Cast<BackupWriteMode>().ToList();
        public List<BackupType> BackupTypes { get; set; } = Enum.GetValues(typeof(BackupType)).Cast<BackupType>().ToList();
        /// <summary>
        /// AttributeId is the member's numeric value, not its position in the list, so ids stay
        /// tied to the enum even if the order differs.
        /// </summary>
        public List<FileAttributeModel> ExcludeFileAttributes { get; set; } = Enum.GetValues(typeof(FileAttributes)).Cast<FileAttributes>().Select(x => new FileAttributeModel { AttributeId = (int)x, AttributeName = x.ToString() }).ToList();
        /// <summary>
        /// Starts empty, so no attribute ids are selected until the form adds them.
        /// </summary>
        public List<int> SelectedAttributeIds { get; set; } = new List<int>();
        public List<EncryptionType> EncryptionTypes { get; set; } = Enum.GetValues(typeof(EncryptionType)).Cast<EncryptionType>().ToList();
        /// <summary>
        /// Built like retentionTypes: the display text is shown and the member name is the value
        /// that SelectedSendNotificationsType compares against.
        /// </summary>
        public List<SelectListItem> SendNotificationsTypes { get; set; } = Enum.GetValues(typeof(SendNotification)).Cast<SendNotification>().Select(x => new SelectListItem() { Text = x.GetDisplayName(), Value = x.ToString() }).ToList();
        /// <summary>
        /// Default choice is WhenLogContainsErrors ("When errors occur"), stored by member name to
        /// match the Value strings in SendNotificationsTypes.
        /// </summary>
        public string SelectedSendNotificationsType { get; set; } = SendNotification.WhenLogContainsErrors.ToString();
    }
}
