/*
 * Declares a 403 response by passing the status to the problem-details response base, with an
 * HTML-formatted description of why requests are refused.
 */
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.Attributes
{
    public class ProducesStatus403ForbiddenResponseAttribute : ProducesProblemDetailsResponseAttribute
    {
        public ProducesStatus403ForbiddenResponseAttribute()
            : base(StatusCodes.Status403Forbidden)
        {
            Description = "Forbidden<br/><em>The user does not have one of the required permissions, does not have permissions for the specified agent, or the user's password must be changed.</em>";
        }
    }
}
