using FluentValidation;
using ManagementServer.Client.Common.Helpers.Constants.AmazonS3;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;

namespace ManagementServer.Web.Common.Validation.Agents.Devices
{
    /// <summary>
    /// The amazon s3 compatible device base validator.
    /// </summary>
    /// <typeparam name="T">The amazon s3 compatible device base.</typeparam>
    public class AmazonS3CompatibleDeviceBaseValidator<T> : AbstractValidator<T> where T : IAmazonS3CompatibleDeviceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AmazonS3CompatibleDeviceBaseValidator{T}"/> class.
        /// </summary>
        public AmazonS3CompatibleDeviceBaseValidator()
        {
            // Stops at the first failing rule so later rules are not evaluated against a model the
            // base rules already rejected.
            CascadeMode = CascadeMode.StopOnFirstFailure;

            // The general device rules run before the host name length rules below.
            Include(new DeviceValidator<T>());

            RuleFor(x => x.Domain).Length(AmazonS3Constants.Hostname.DomainLengthMin, AmazonS3Constants.Hostname.DomainLengthMax);
            RuleFor(x => x.MachineName).Length(AmazonS3Constants.Hostname.MachineNameLengthMin, AmazonS3Constants.Hostname.MachineNameLengthMax);
        }
    }
}
