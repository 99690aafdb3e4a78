/*
 * Documents a 404 ProblemDetails response for an agent; the public ErrorMessage constant is
 * appended after "Not Found<br/>".
 */
namespace ManagementServer.Web.Attributes
{
    public class ProducesStatus404AgentNotFoundResponseAttribute : ProducesProblemDetailsResponseAttribute
    {
        public const string ErrorMessage = "<em>The agent with the specified identifier was not found or is unavailable.</em>";

        public ProducesStatus404AgentNotFoundResponseAttribute() : base(404)
        {
            Description = $"Not Found<br/>{ErrorMessage}";
        }
    }
}
