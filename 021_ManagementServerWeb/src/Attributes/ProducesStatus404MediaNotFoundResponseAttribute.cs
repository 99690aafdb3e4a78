/*
 * Documents a 404 ProblemDetails response for missing media, with its wording held in the public
 * ErrorMessage constant.
 */
namespace ManagementServer.Web.Attributes
{
    public class ProducesStatus404MediaNotFoundResponseAttribute : ProducesProblemDetailsResponseAttribute
    {
        public const string ErrorMessage = "<em>The media was not found.</em>";

        public ProducesStatus404MediaNotFoundResponseAttribute() : base(404)
        {
            Description = $"Not Found<br/>{ErrorMessage}";
        }
    }
}
