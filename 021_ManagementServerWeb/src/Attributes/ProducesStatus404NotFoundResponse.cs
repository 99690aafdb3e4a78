/*
 * Documents a 404 ProblemDetails response whose description lists caller-supplied messages after a
 * "Not Found" heading.
 */
namespace ManagementServer.Web.Attributes
{
    /// <summary>
    /// Produces (in receipt) of a 404 (HttpStatusCode.NotFound)
    /// </summary>
    /// <seealso cref="ManagementServer.Web.Attributes.ProducesProblemDetailsResponseAttribute" />
    public class ProducesStatus404NotFoundResponse : ProducesProblemDetailsResponseAttribute
    {
        public ProducesStatus404NotFoundResponse(params string[] errorMessages) : base(404)
        {
            Description = "Not Found<br/>";

            // Messages are joined with <br/> and none trails the last: ("a", "b") gives "Not
            // Found<br/>a<br/>b", and no messages leave just "Not Found<br/>".
            for (var i = 0; i < errorMessages.Length; i++)
            {
                Description += errorMessages[i];

                if (i < errorMessages.Length - 1)
                {
                    Description += "<br/>";
                }
            }
        }
    }
}
