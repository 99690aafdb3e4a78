/*
 * Documents a 415 Unsupported Media Type response with a ProblemDetails body.
 */
namespace ManagementServer.Web.Attributes
{
    public class ProducesStatus415UnsupportedMediaTypeResponseAttribute : ProducesProblemDetailsResponseAttribute
    {
        public ProducesStatus415UnsupportedMediaTypeResponseAttribute() : base(415)
        {
            Description = "Unsupported Media Type";
        }
    }
}
