/*
 * Holds a named example value of type T for IOpenApiExample<T>; the constructor leaves ContentType
 * unset, so it stays null until assigned.
 */
using NSwag.Annotations;

namespace ManagementServer.Web.Swagger
{
    public class OpenApiExample<T> : IOpenApiExample<T>
    {
        public OpenApiExample(string name, T value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public T Value { get; set; }
        public string ContentType { get; set; }
    }
}
