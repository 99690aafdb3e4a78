/*
 * Documents a generic 403 ProblemDetails response for a user lacking permissions on the resource.
 */
namespace ManagementServer.Web.Attributes
{
    public class ProducesStatus403UserForbiddenResponseAttribute : ProducesProblemDetailsResponseAttribute
    {
        public ProducesStatus403UserForbiddenResponseAttribute() : base(403)
        {
            Description = "Forbidden<br/><em>The user does not have permissions for this resource.</em>";
        }
    }
}
