/*
 * Translates the backup server's upper-case texts for group status, quota setting and quota
 * actions to and from the enums of a storage server group, for AutoMapper maps in both directions.
 * Each resolver implements both IValueResolver interfaces and delegates to ResolverValues: ToEnum
 * reads text into an enum and ToText writes an enum back as text, with one dictionary per kind of
 * value. The three quota-action resolvers share one table and differ only in the group member they
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using ManagementServer.Common;
using ManagementServer.Service.BLL.Models;
using Group = ManagementServer.BackupServerClient.WebApplication.Models.Group;

namespace ManagementServer.Web.Mapping.Resolvers
{
    /// <summary>
    /// A backup-server group's status text ("ACTIVE", "DELETED") and the GroupStatus of a storage server group.
    /// </summary>
    public class GroupStatusResolver : IValueResolver<Group, StorageServerGroup, GroupStatus>, IValueResolver<StorageServerGroup, Group, string>
    {
        /// <summary>
        /// Keys are upper case because ToEnum upper-cases the incoming text before the lookup. For
        /// example, "Active" becomes "ACTIVE" and resolves to GroupStatus.Active.
        /// </summary>
        private static readonly Dictionary<string, GroupStatus> Values = new Dictionary<string, GroupStatus>
        {
            { "ACTIVE", GroupStatus.Active },
            { "DELETED", GroupStatus.Deleted }
        };

        /// <summary>
        /// An unknown or null status throws instead of falling back to a default value.
        /// </summary>
        public GroupStatus Resolve(Group source, StorageServerGroup destination, GroupStatus destMember, ResolutionContext context) => ResolverValues.ToEnum(Values, source.Status);

        /// <summary>
        /// Writing back always yields the upper-case key, whatever case the server sent.
        /// </summary>
        public string Resolve(StorageServerGroup source, Group destination, string destMember, ResolutionContext context) => ResolverValues.ToText(Values, source.Status);
    }

    /// <summary>
    /// A backup-server group's quota setting text ("ON", "OFF") and the GroupQuotaSetting of a storage server group.
    /// </summary>
    public class GroupQuotaSettingResolver : IValueResolver<Group, StorageServerGroup, GroupQuotaSetting>, IValueResolver<StorageServerGroup, Group, string>
    {
        /// <summary>
        /// Same layout as the status table, with upper-case keys and exactly one key per enum
        /// value, which ToText relies on.
        /// </summary>
        private static readonly Dictionary<string, GroupQuotaSetting> Values = new Dictionary<string, GroupQuotaSetting>
        {
            { "ON", GroupQuotaSetting.On },
            { "OFF", GroupQuotaSetting.Off }
        };

        public GroupQuotaSetting Resolve(Group source, StorageServerGroup destination, GroupQuotaSetting destMember, ResolutionContext context) => ResolverValues.ToEnum(Values, source.QuotaSetting);

        public string Resolve(StorageServerGroup source, Group destination, string destMember, ResolutionContext context) => ResolverValues.ToText(Values, source.QuotaSetting);
    }

    public class NearQuotaActionResolver : IValueResolver<Group, StorageServerGroup, QuotaAction>, IValueResolver<StorageServerGroup, Group, string>
    {
        /// <summary>
        /// Near, at and over quota actions all translate through the one shared table.
        /// </summary>
        public QuotaAction Resolve(Group source, StorageServerGroup destination, QuotaAction destMember, ResolutionContext context) => ResolverValues.ToEnum(ResolverValues.QuotaActions, source.NearQuotaAction);

        public string Resolve(StorageServerGroup source, Group destination, string destMember, ResolutionContext context) => ResolverValues.ToText(ResolverValues.QuotaActions, source.NearQuotaAction);
    }

    public class AtQuotaActionResolver : IValueResolver<Group, StorageServerGroup, QuotaAction>, IValueResolver<StorageServerGroup, Group, string>
    {
        public QuotaAction Resolve(Group source, StorageServerGroup destination, QuotaAction destMember, ResolutionContext context) => ResolverValues.ToEnum(ResolverValues.QuotaActions, source.AtQuotaAction);

        public string Resolve(StorageServerGroup source, Group destination, string destMember, ResolutionContext context) => ResolverValues.ToText(ResolverValues.QuotaActions, source.AtQuotaAction);
    }

    public class OverQuotaActionResolver : IValueResolver<Group, StorageServerGroup, QuotaAction>, IValueResolver<StorageServerGroup, Group, string>
    {
        public QuotaAction Resolve(Group source, StorageServerGroup destination, QuotaAction destMember, ResolutionContext context) => ResolverValues.ToEnum(ResolverValues.QuotaActions, source.OverQuotaAction);

        public string Resolve(StorageServerGroup source, Group destination, string destMember, ResolutionContext context) => ResolverValues.ToText(ResolverValues.QuotaActions, source.OverQuotaAction);
    }

    /// <summary>
    /// The backup server's texts for the quota actions ("NO-ACTION", "REPORT-WARNING", "WARNING-WINDOW",
    /// "DISABLE-BACKUP") and the lookups both directions share.
    /// </summary>
    internal static class ResolverValues
    {
        /// <summary>
        /// Adding a QuotaAction value without an entry here makes both directions throw for it.
        /// </summary>
        internal static readonly Dictionary<string, QuotaAction> QuotaActions = new Dictionary<string, QuotaAction>
        {
            { "NO-ACTION", QuotaAction.NoAction },
            { "REPORT-WARNING", QuotaAction.ReportWarning },
            { "WARNING-WINDOW", QuotaAction.WarningWindow },
            { "DISABLE-BACKUP", QuotaAction.DisableBackup }
        };

        /// <summary>
        /// The lookup ignores case only through ToUpperInvariant. "no-action" becomes "NO-ACTION"
        /// and gives QuotaAction.NoAction, while null or any text not in the table throws
        /// NotImplementedException with that text as its message.
        /// </summary>
        internal static T ToEnum<T>(Dictionary<string, T> values, string text)
        {
            if (text == null || !values.TryGetValue(text.ToUpperInvariant(), out var value))
            {
                throw new NotImplementedException(text);
            }

            return value;
        }

        internal static string ToText<T>(Dictionary<string, T> values, T value)
        {
            // This is a linear search by value. Single needs exactly one matching entry, so a
            // value missing from the table, or listed under two keys, throws
            // InvalidOperationException.
            return values.Single(x => EqualityComparer<T>.Default.Equals(x.Value, value)).Key;
        }
    }
}
