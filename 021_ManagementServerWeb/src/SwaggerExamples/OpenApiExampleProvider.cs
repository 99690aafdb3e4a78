using Microsoft.AspNetCore.Http;
using ManagementServer.Web.Swagger;

namespace ManagementServer.Web.SwaggerExamples
{
    /// <summary>
    /// Provider for OpenApi examples.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class OpenApiExampleProvider<T> : IOpenApiExampleProvider<T>
    {
        /// <summary>
        /// Open Api example constructor.
        /// </summary>
        /// <param name="httpContextAccessor"></param>
        /// <param name="swaggerExampleQueryStringValuesProvider"></param>
        public OpenApiExampleProvider(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
        {
			// This reads the live request, so a provider created outside a request has no
			// HttpContext to read.
			var httpRequest = httpContextAccessor.HttpContext.Request;
            // The scheme, host and PathBase come from the request, so the samples show the address
            // the client actually used.
            ApplicationBaseUrl = $"{httpRequest.Scheme}://{httpRequest.Host}{httpRequest.PathBase}";
            SwaggerExampleQueryStringValuesProvider = swaggerExampleQueryStringValuesProvider;
        }

        /// <summary>
        /// Application base url.
        /// </summary>
        internal string ApplicationBaseUrl { get; private set; }

        /// <summary>
        /// Swagger data provider.
        /// </summary>
        internal SwaggerExampleQueryStringValuesProvider SwaggerExampleQueryStringValuesProvider { get; private set; }

        /// <summary>
        /// OpenApi example.
        /// </summary>
        /// <returns></returns>
        public abstract T GetExample();

        /// <summary>
        /// Open Api example content type.
        /// </summary>
        /// <returns></returns>
        public virtual string GetContentType()
        {
            // Derived providers can override this. Error samples use their own media type.
            return "application/json";
        }
    }
}
