using Microsoft.AspNetCore.Http;
using ManagementServer.Web.Swagger;

namespace ManagementServer.Web.SwaggerExamples
{
    /// <summary>
    /// Provider for OpenApi multiple examples.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class MultipleExamplesProvider<T> : OpenApiExamplesProvider<T>
    {
        /// <summary>
        /// Multiple examples provider constructor.
        /// </summary>
        /// <param name="httpContextAccessor"></param>
        /// <param name="swaggerExampleQueryStringValuesProvider"></param>
        public MultipleExamplesProvider(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
        {
            HttpContextAccessor = httpContextAccessor;
			// HttpContext is only present during a request, so this constructor has to run inside
			// request handling.
			var httpRequest = httpContextAccessor.HttpContext.Request;
            ApplicationBaseUrl = $"{httpRequest.Scheme}://{httpRequest.Host}{httpRequest.PathBase}";
            SwaggerExampleQueryStringValuesProvider = swaggerExampleQueryStringValuesProvider;
        }

        /// <summary>
        /// Application base url.
        /// </summary>
        internal string ApplicationBaseUrl { get; private set; }

        /// <summary>
        /// Http context accessor
        /// </summary>
        internal IHttpContextAccessor HttpContextAccessor { get; }

        /// <summary>
        /// Swagger data provider.
        /// </summary>
        internal SwaggerExampleQueryStringValuesProvider SwaggerExampleQueryStringValuesProvider { get; private set; }
    }
}
