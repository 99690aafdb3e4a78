/*
 * Builds the sample response for listing a group's notes, shaped as an OData collection. The one
 * example note uses fixed ids and author and the provider's date. It is wrapped in an ODataValue
 * subclass whose @odata.context points at the GroupNotes entity set under the application base
 * URL, so the documented payload matches a collection response, not a single entity.
 */
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace ManagementServer.Web.ApiEndpoints.Groups.Notes.Examples
{
    public class ListGroupNotesResponseExample : OpenApiExampleProvider<ListGroupNotesResponseExample.ODataValueWithNotesContext>
    {
        public ListGroupNotesResponseExample(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider) { }

        public override ODataValueWithNotesContext GetExample()
        {
            var creationDate = SwaggerExampleQueryStringValuesProvider.DateTime;
            return new ODataValueWithNotesContext(ApplicationBaseUrl)
            {
                Value = new List<GroupNote>()
                {
                    new GroupNote()
                    {
                        NoteId = 1,
                        Note = "Note 1",
                        GroupId = 1,
                        UserName = "admin",
                        CreationDate = creationDate
                    }
                }.AsQueryable()
            };
        }

        public class ODataValueWithNotesContext : Microsoft.AspNet.OData.ODataValue<IQueryable<GroupNote>>
        {
            public ODataValueWithNotesContext(string applicationBaseUrl)
            {
                // Unlike the single-note example, this URL has no /$entity suffix, which marks it
                // as a collection context.
                this.ODataContext = applicationBaseUrl + "/api/$metadata#GroupNotes";
            }

            [JsonProperty("@odata.context")]
            public virtual string ODataContext { get; internal set; }
        }
    }
}
