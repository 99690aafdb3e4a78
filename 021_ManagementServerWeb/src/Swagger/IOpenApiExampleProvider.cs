/*
 * Yields a single example of T along with its content type.
 */
namespace ManagementServer.Web.Swagger
{
    public interface IOpenApiExampleProvider<T>
    {
        T GetExample();

        string GetContentType();
    }
}
