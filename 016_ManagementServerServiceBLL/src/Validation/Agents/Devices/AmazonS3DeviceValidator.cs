using ManagementServer.Service.BLL.Models.Agent.Devices;
using FluentValidation;

namespace ManagementServer.Service.BLL.Validation.Agents.Devices
{
    /// <summary>
    /// Проверяет внешку. Не проверяет креды
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class AmazonS3DeviceValidator<T> : AbstractValidator<T> where T : AgentAmazonS3Device
    {
        /// <summary>
        /// Only the common name check applies here; the S3 credentials are not validated.
        /// </summary>
        public AmazonS3DeviceValidator()
        {
            //общие проверки
            Include(new DeviceValidator<T>());
        }
    }
}
