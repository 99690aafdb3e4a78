/*
 * Documents a 404 ProblemDetails response for a job identifier that was not found.
 */
namespace ManagementServer.Web.Attributes
{
    public class ProducesStatus404JobNotFoundResponseAttribute : ProducesProblemDetailsResponseAttribute
    {
        public ProducesStatus404JobNotFoundResponseAttribute() : base(404)
        {
            Description = "Not Found<br/><em>The job with the specified identifier was not found.</em>";
        }
    }
}
