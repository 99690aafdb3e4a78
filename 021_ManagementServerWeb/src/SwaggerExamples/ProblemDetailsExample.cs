using ManagementServer.Web.Swagger;
using Microsoft.AspNetCore.Mvc;

namespace ManagementServer.Web.SwaggerExamples
{
    /// <summary>
    ///  Problem details swagger example.
    /// </summary>
    public class ProblemDetailsExample : IOpenApiExampleProvider<ProblemDetails>
    {
        /// <summary>
        /// Get example content type.
        /// </summary>
        /// <returns></returns>
        public string GetContentType()
        {
            // This media type marks the body as a problem details error response, unlike the plain
            // JSON samples.
            return "application/problem+json";
        }

        /// <summary>
        /// Get example.
        /// </summary>
        /// <returns></returns>
        public ProblemDetails GetExample()
        {
            // The field values are placeholders that only show the shape of the body. A Status of
            // 0 is not a real HTTP status.
            return new ProblemDetails()
            {
                Type = "type",
                Title = "title",
                Status = 0,
                Detail = "detail",
                Instance = "instance"
            };
        }
    }
}
