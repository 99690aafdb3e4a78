/*
 * Cached product update information: when updates were last checked, the latest release details,
 * and the reminder and skip settings. It also holds the installed version, modification date and
 * database schema version.
 */
using System;

namespace ManagementServer.Service.BLL.Models
{
	public class ProductUpdateCache
	{
		#region user configurable fields

		/// <summary>
		/// Saves due time
		/// </summary>
		public DateTime? LastCheckedForUpdate { get; set; }

		public string ProductUpdateCompanyName { get; set; }

		public string ProductUpdateName { get; set; }

		public Version ProductUpdateVersion { get; set; }

		public DateTime? ProductUpdateReleasedDate { get; set; }

		public string ProductUpdateDownloadUrl { get; set; }

		public string ProductUpdateInformationUrl { get; set; }

		/// <summary>
		/// These and the readonly fields below have internal setters, so only this assembly can
		/// change them.
		/// </summary>
		public DateTime? ProductUpdateRemindMeAfter { get; internal set; }

		public Version ProductUpdateSkipVersion { get; internal set; }

		#endregion

		#region user readonly fields

		public Version CurrentVersionNumber { get; internal set; }

		public DateTime CurrentModifiedDate { get; internal set; }

		public Version CurrentDatabaseSchemaVersionNumber { get; internal set; }

		#endregion
	}
}
