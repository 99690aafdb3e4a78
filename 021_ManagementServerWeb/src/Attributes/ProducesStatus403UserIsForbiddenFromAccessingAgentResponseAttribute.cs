/*
 * Documents a 403 ProblemDetails response covering three causes: a missing required permission, no
 * access to the agent, or a pending password change.
 */
namespace ManagementServer.Web.Attributes
{
    public class ProducesStatus403UserIsForbiddenFromAccessingAgentResponseAttribute : ProducesProblemDetailsResponseAttribute

    {
        public ProducesStatus403UserIsForbiddenFromAccessingAgentResponseAttribute() : base(403)
        {
            Description = "Forbidden<br/><em>The user does not have one of the required permissions, does not have permissions for the specified agent, or the user's password must be changed.</em>";
        }
    }
}
