/*
 * Documents a 202 Accepted response with only a description, setting neither a body type nor a
 * content type.
 */
namespace ManagementServer.Web.Attributes
{
    public class ProducesStatus202AcceptedResponseAttribute : ProducesResponseAttribute
    {
        public ProducesStatus202AcceptedResponseAttribute() : base(202)
        {
            Description = "Accepted<br/><em>The request has been accepted for processing, and may not have been completed yet.</em>";
        }
    }
}
