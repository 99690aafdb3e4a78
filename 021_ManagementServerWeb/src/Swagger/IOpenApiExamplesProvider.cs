/*
 * Yields a sequence of named examples of T, plus a content type.
 */
using System.Collections.Generic;

namespace ManagementServer.Web.Swagger
{
    public interface IOpenApiExamplesProvider<T>
    {
        IEnumerable<IOpenApiExample<T>> GetExamples();

        string GetContentType();
    }
}
