/*
 * A method attribute, repeatable on the same method, that pairs an HTTP status code with a type
 * providing examples for that response. It stores both values unchecked.
 */
using System;

using NSwag.Annotations;

namespace ManagementServer.Web.Swagger
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class OpenApiResponseExampleAttribute : Attribute
    {
        public OpenApiResponseExampleAttribute(int statusCode, Type examplesProviderType)
        {
            StatusCode = statusCode;
            ExamplesProviderType = examplesProviderType;
        }

        public Type ExamplesProviderType { get; }

        public int StatusCode { get; }
    }
}
