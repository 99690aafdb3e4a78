/*
 * Documents a 404 ProblemDetails response for a missing session, with its wording kept in the
 * public ErrorMessage constant.
 */
namespace ManagementServer.Web.Attributes
{
    public class ProducesStatus404SessionNotFoundResponseAttribute : ProducesProblemDetailsResponseAttribute
    {
        public const string ErrorMessage = "<em>The session was not found.</em>";

        public ProducesStatus404SessionNotFoundResponseAttribute() : base(404)
        {
            Description = $"Not Found<br/>{ErrorMessage}";
        }
    }
}
