/*
 * Supplies the sample request body that the API documentation shows for creating a group note.
 */
using ManagementServer.Web.Common.Models.Groups;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.ApiEndpoints.Groups.Notes.Examples
{
    public class CreateGroupNoteRequestExample : OpenApiExampleProvider<BaseGroupRequest.GroupNote>
    {
        public CreateGroupNoteRequestExample(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider) { }

        /// <summary>
        /// Returns a fixed single-field body, because Note is the only value the client sends.
        /// </summary>
        public override BaseGroupRequest.GroupNote GetExample()
        {
            return new BaseGroupRequest.GroupNote()
            {
                Note = "Note 1"
            };
        }
    }
}
