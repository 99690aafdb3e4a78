/*
 * Adds a domain and a machine name to a named device. The S3-compatible device models build on it.
 */
using ManagementServer.Web.Common.Resources;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible
{
    public interface IAmazonS3CompatibleDeviceBase : IDevice
    {
        string Domain { get; set; }

        string MachineName { get; set; }
    }
}
