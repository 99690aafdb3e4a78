/*
 * Documents a 404 ProblemDetails response for a role identifier that was not found.
 */
namespace ManagementServer.Web.Attributes
{
    public class ProducesStatus404RoleNotFoundResponseAttribute : ProducesProblemDetailsResponseAttribute
    {
        public ProducesStatus404RoleNotFoundResponseAttribute() : base(404)
        {
            Description = "Not Found<br/><em>The Role with the specified identifier was not found.</em>";
        }
    }
}
