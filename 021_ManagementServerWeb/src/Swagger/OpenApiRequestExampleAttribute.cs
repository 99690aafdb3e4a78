/*
 * A method attribute, repeatable on the same method, that pairs a request type with a type
 * providing examples for it. It only stores both types as given, without checking them.
 */
using System;

using NSwag.Annotations;

namespace ManagementServer.Web.Swagger
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class OpenApiRequestExampleAttribute : Attribute
    {
        public OpenApiRequestExampleAttribute(Type requestType, Type examplesProviderType)
        {
            RequestType = requestType;
            ExamplesProviderType = examplesProviderType;
        }

        public Type ExamplesProviderType { get; }

        public Type RequestType { get; }
    }
}
