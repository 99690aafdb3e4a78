/*
 * Documents a 409 ProblemDetails response for a relationship that already exists.
 */
namespace ManagementServer.Web.Attributes
{
    public class ProducesStatus409ConflictWithExistingRelationshipResponseAttribute : ProducesProblemDetailsResponseAttribute
    {
        public ProducesStatus409ConflictWithExistingRelationshipResponseAttribute() : base(409)
        {
            Description = "Conflict<br/><em>The relationship already exists.</em>";
        }
    }
}
