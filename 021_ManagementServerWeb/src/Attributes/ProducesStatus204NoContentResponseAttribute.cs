/*
 * Documents a 204 response with no body type, only its description.
 */
namespace ManagementServer.Web.Attributes
{
    public class ProducesStatus204NoContentResponseAttribute : ProducesResponseAttribute
    {
        public ProducesStatus204NoContentResponseAttribute() : base(204)
        {
            Description = "Success without content";
        }
    }
}
