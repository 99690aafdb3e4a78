/*
 * Documents a 400 ProblemDetails response as application/problem+json, setting Type itself rather
 * than inheriting ProducesProblemDetailsResponseAttribute.
 */
using Microsoft.AspNetCore.Mvc;

namespace ManagementServer.Web.Attributes
{
    public class ProducesStatus400BadRequestProblemDetailsResponseAttribute : ProducesResponseAttribute
    {
        public ProducesStatus400BadRequestProblemDetailsResponseAttribute() : base(400)
        {
            Type = typeof(ProblemDetails);
            ContentType = "application/problem+json";
            Description = "Bad Request";
        }
    }
}
