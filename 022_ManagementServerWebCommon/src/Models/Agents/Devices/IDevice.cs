/*
 * Common base of the device models here; it carries only a name.
 */
using ManagementServer.Service.BLL.Services.AmazonS3;

namespace ManagementServer.Web.Common.Models.Agents.Devices
{
    public interface IDevice
    {
        string Name { get; set; }
    }
}
