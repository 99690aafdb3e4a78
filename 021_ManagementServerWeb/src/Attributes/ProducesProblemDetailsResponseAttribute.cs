/*
 * Base for documented error responses: it takes a status code and fixes the body to ProblemDetails
 * served as application/problem+json.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApiExplorer;

namespace ManagementServer.Web.Attributes
{
    public class ProducesProblemDetailsResponseAttribute : ProducesResponseAttribute
    {
        public ProducesProblemDetailsResponseAttribute(int statusCode) : base(statusCode)
        {
            Type = typeof(ProblemDetails);
            ContentType = "application/problem+json";
        }
    }
}
