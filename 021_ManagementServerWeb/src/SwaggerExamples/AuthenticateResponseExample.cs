/*
 * Supplies the OpenAPI example for a plain-text string response: text/plain as its content type
 * and no example value.
 */
using ManagementServer.Web.Swagger;

namespace ManagementServer.Web.SwaggerExamples
{
    public class AuthenticateResponseExample : IOpenApiExampleProvider<string>
    {
        public string GetContentType()
        {
            return "text/plain";
        }

        public string GetExample()
        {
            return null;
        }
    }
}
