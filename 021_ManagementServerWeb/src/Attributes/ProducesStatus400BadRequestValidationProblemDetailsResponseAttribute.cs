/*
 * Documents a 400 response whose ValidationProblemDetails type goes through the base constructor,
 * served as application/problem+json.
 */
using Microsoft.AspNetCore.Mvc;

namespace ManagementServer.Web.Attributes
{
    public class ProducesStatus400BadRequestValidationProblemDetailsResponseAttribute : ProducesResponseAttribute
    {
        public ProducesStatus400BadRequestValidationProblemDetailsResponseAttribute() : base(typeof(ValidationProblemDetails), 400)
        {
            ContentType = "application/problem+json";
            Description = "Bad Request";
        }
    }
}
