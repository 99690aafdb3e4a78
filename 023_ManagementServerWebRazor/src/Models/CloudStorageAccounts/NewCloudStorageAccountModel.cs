/*
 * Holds the chosen cloud storage account type as a single string.
 */
namespace ManagementServer.Web.Razor.Models.CloudStorageAccounts
{
    public class NewCloudStorageAccountModel
    {
        public string CloudStorageAccountType { get; set; }
    }
}
