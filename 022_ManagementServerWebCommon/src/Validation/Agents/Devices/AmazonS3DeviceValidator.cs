/*
 * Validates Amazon S3 devices of type T using only the rules included from DeviceValidator<T>.
 */
using FluentValidation;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3;

namespace ManagementServer.Web.Common.Validation.Agents.Devices
{
    public class AmazonS3DeviceValidator<T> : AbstractValidator<T>
        where T : IAmazonS3Device
    {
        public AmazonS3DeviceValidator()
        {
            Include(new DeviceValidator<T>());
        }
    }
}
