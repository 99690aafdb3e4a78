/*
 * Shared lookup behind the near, at and over quota action resolvers. It turns the backup server's
 * hyphenated action text into QuotaAction.
 */
using ManagementServer.Common;
using System;

namespace ManagementServer.Service.BLL.Mapping.Resolvers
{
	public static class QuotaActionResolverHelper
	{
		/// <summary>
		/// Exact, case-sensitive match; null or unknown text throws NotImplementedException.
		/// </summary>
		public static QuotaAction Resolve(string quotaAction)
		{
			switch (quotaAction)
			{
				case "NO-ACTION":
					return QuotaAction.NoAction;

				case "REPORT-WARNING":
					return QuotaAction.ReportWarning;

				case "WARNING-WINDOW":
					return QuotaAction.WarningWindow;

				case "DISABLE-BACKUP":
					return QuotaAction.DisableBackup;

				default:
					throw new NotImplementedException(quotaAction);
			}
		}
	}
}
