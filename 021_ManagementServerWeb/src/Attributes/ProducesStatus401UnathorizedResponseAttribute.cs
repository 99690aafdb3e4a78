/*
 * Documents a 401 ProblemDetails response whose description mixes HTML line breaks and emphasis
 * into the text.
 */
using Microsoft.AspNetCore.Mvc;

namespace ManagementServer.Web.Attributes
{
    public class ProducesStatus401UnathorizedResponseAttribute : ProducesProblemDetailsResponseAttribute
    {
        public ProducesStatus401UnathorizedResponseAttribute() : base(401)
        {
            Description = "Unauthorized<br/><em>The user is not authorized or the authorization token is invalid.</em>";
        }
    }
}
