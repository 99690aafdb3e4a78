using ManagementServer.Web.Swagger;
using System.Collections.Generic;

namespace ManagementServer.Web.SwaggerExamples
{
    /// <summary>
    /// OpenApi multiple examples provider.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class OpenApiExamplesProvider<T> : IOpenApiExamplesProvider<T>
    {
        /// <summary>
        /// OpenApi mutliple examples.
        /// </summary>
        /// <returns></returns>
        public abstract IEnumerable<IOpenApiExample<T>> GetExamples();

        /// <summary>
        /// Open Api example content type.
        /// </summary>
        /// <returns></returns>
        public virtual string GetContentType()
        {
            // This default matches the single example provider, so both kinds report JSON unless
            // they override it.
            return "application/json";
        }
    }
}
