using ManagementServer.Common;
using System;

namespace ManagementServer.Service.BLL.Mapping.Resolvers
{
	public static class QuotaActionResolverHelper
	{
		/// <summary>
		/// Input uses hyphens where the enum uses underscores; the match is exact and
		/// case-sensitive, and null or unknown text throws.
		/// </summary>
		public static QuotaAction Resolve(string quotaAction)
		{
			switch (quotaAction)
			{
				case "NO-ACTION":
					return QuotaAction.NO_ACTION;

				case "REPORT-WARNING":
					return QuotaAction.REPORT_WARNING;

				case "WARNING-WINDOW":
					return QuotaAction.WARNING_WINDOW;

				case "DISABLE-BACKUP":
					return QuotaAction.DISABLE_BACKUP;

				default:
					throw new NotImplementedException(quotaAction);
			}
		}
	}
}
