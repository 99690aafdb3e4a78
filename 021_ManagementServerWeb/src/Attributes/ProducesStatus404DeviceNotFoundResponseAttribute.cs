/*
 * Documents a 404 ProblemDetails response; the public ErrorMessage constant names one fixed device
 * type and id as its wording.
 */
namespace ManagementServer.Web.Attributes
{
    public class ProducesStatus404DeviceNotFoundResponseAttribute : ProducesProblemDetailsResponseAttribute
    {
        public const string ErrorMessage = "<em>A device of type '#Devices.AmazonS3CompatibleDevice' and id '1' could not be found.</em>";

        public ProducesStatus404DeviceNotFoundResponseAttribute() : base(404)
        {
            Description = $"Not Found<br/>{ErrorMessage}";
        }
    }
}
