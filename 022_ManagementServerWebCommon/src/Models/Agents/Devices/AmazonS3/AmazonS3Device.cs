/*
 * Amazon S3 device model whose constructor sets its display label from shared resources.
 */
namespace ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3
{
    using ManagementServer.Web.Common.Resources;

    public class AmazonS3Device : Device, IAmazonS3Device
    {
        /// <summary>
        /// OdataType carries a leading '#', which DeviceType lacks.
        /// </summary>
        public const string OdataType = "#Devices.AmazonS3Device";
        public const string DeviceType = "Devices.AmazonS3Device";

        public AmazonS3Device()
        {
            DisplayType = SharedResources.AmazonS3;
        }
    }
}
