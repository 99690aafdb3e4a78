/*
 * Marker interface for Amazon S3 devices; it adds no members to IDevice.
 */
namespace ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3
{
    public interface IAmazonS3Device : IDevice
    {
    }
}
