using System;

namespace ManagementServer.Web.Common.Models
{
    /// <summary>
    /// Represents the model for the about view.
    /// </summary>
    public class AboutViewModel
    {
        /// <summary>
        /// Gets or sets the version of server.
        /// </summary>
        /// <value>
        /// The version of server.
        /// </value>
        public Version CurrentVersionNumber { get; internal set; }

        /// <summary>
        /// Gets or sets the current modified date of the application.
        /// </summary>
        /// <value>
        /// The current modified date of the application.
        /// </value>
        public DateTime CurrentModifiedDate { get; internal set; }

        /// <summary>
        /// Gets or sets the version of the database schema.
        /// </summary>
        /// <value>
        /// The version of the database schema.
        /// </value>
        public Version CurrentDatabaseSchemaVersionNumber { get; internal set; }

        /// <summary>
        /// Gets or sets the last checked for update.
        /// </summary>
        /// <value>
        /// The last checked for update.
        /// </value>
        public DateTime? LastCheckedForUpdate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [product update available].
        /// </summary>
        /// <value>
        /// <c>true</c> if [product update available]; otherwise, <c>false</c>.
        /// </value>
        public bool IsProductUpdateAvailable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to display the product update notification when the user first visits the page for a specific version.
        /// </summary>
        /// <value>
        ///   <c>true</c> if display the product update notification; otherwise, <c>false</c>.
        /// </value>
        public bool DisplayProductUpdateNotification { get; set; }

        /// <summary>
        /// Gets or sets the name of the product update company.
        /// </summary>
        /// <value>
        /// The name of the product update company.
        /// </value>
        public string ProductUpdateCompanyName { get; set; }

        /// <summary>
        /// Gets or sets the name of the product update.
        /// </summary>
        /// <value>
        /// The name of the product update.
        /// </value>
        public string ProductUpdateName { get; set; }

        /// <summary>
        /// Gets or sets the product update version.
        /// </summary>
        /// <value>
        /// The product update version.
        /// </value>
        public Version ProductUpdateVersion { get; set; }

        /// <summary>
        /// Gets or sets the product update released date.
        /// </summary>
        /// <value>
        /// The product update released date.
        /// </value>
        public DateTime? ProductUpdateReleasedDate { get; set; }

        /// <summary>
        /// Gets or sets the product update download URL.
        /// </summary>
        /// <value>
        /// The product update download URL.
        /// </value>
        public string ProductUpdateDownloadUrl { get; set; }

        /// <summary>
        /// Gets or sets the product update information URL.
        /// </summary>
        /// <value>
        /// The product update information URL.
        /// </value>
        public string ProductUpdateInformationUrl { get; set; }

        /// <summary>
        /// Gets or sets the remind me after date of the product update.
        /// </summary>
        /// <value>
        /// The remind me after date of the product update.
        /// </value>
        public DateTime? ProductUpdateRemindMeAfter { get; set; }

        /// <summary>
        /// Gets or sets the skipped update version.
        /// </summary>
        /// <value>
        /// The skipped update version.
        /// </value>
        public Version ProductUpdateSkipVersion { get; set; }
    }
}
