using ManagementServer.Web.Common.Models.CloudStorageAccounts;

namespace ManagementServer.Web.Razor.Models.CloudStorageAccounts
{
    /// <summary>
    /// Extra state flags for the ObnoLor account page.
    /// </summary>
    public class ObnoLorCloudStorageAccountViewModel : CloudStorageAccountViewModel
    {
        public bool StorageServerUserExists { get; set; }

        public bool UserOwnsDevice { get; set; }

        public bool RequireEnterPassword { get; set; }
    }
}
