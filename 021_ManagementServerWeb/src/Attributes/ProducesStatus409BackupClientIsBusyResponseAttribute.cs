/*
 * Documents a 409 ProblemDetails response for when the backup client is busy and the request
 * should be retried later.
 */
namespace ManagementServer.Web.Attributes
{
    public class ProducesStatus409BackupClientIsBusyResponseAttribute : ProducesProblemDetailsResponseAttribute
    {
        public ProducesStatus409BackupClientIsBusyResponseAttribute() : base(409)
        {
            Description = "Conflict<br/><em>The backup client is busy and cannot process the request. Please try again later.</em>";
        }
    }
}
