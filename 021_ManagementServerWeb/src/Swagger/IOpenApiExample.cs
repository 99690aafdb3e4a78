/*
 * One named example value of T with its content type.
 */
namespace ManagementServer.Web.Swagger
{
    public interface IOpenApiExample<out T>
    {
        string Name { get; }

        T Value { get; }

        string ContentType { get; }
    }
}
