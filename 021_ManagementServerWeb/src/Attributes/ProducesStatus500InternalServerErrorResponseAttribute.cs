/*
 * Documents a 500 ProblemDetails response for unexpected server failures.
 */
namespace ManagementServer.Web.Attributes
{
    public class ProducesStatus500InternalServerErrorResponseAttribute : ProducesProblemDetailsResponseAttribute
    {
        public ProducesStatus500InternalServerErrorResponseAttribute() : base(500)
        {
            Description = "Internal Server Error<br/><em>An unexpected error occurred.</em>";
        }
    }
}
