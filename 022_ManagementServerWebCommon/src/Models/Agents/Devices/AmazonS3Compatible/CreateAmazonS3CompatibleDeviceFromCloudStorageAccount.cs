namespace ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible
{
    /// <summary>
    /// Adds an Amazon S3 compatible device whose server, bucket and keys come from one of the
    /// user's cloud storage accounts.
    /// </summary>
    public class CreateAmazonS3CompatibleDeviceFromCloudStorageAccount : CreateDeviceRequest, IAmazonS3CompatibleDeviceBase
    {
        public const string OdataType = "#Devices.CreateAmazonS3CompatibleDeviceFromCloudStorageAccount";

        public long CloudStorageAccountId { get; set; }

        public string Domain { get; set; }

        public string MachineName { get; set; }
    }
}
