/*
 * Builds the sample 201 response shown in the documentation for note creation. It uses fixed ids
 * and an author, and takes the creation date from the query-string values provider. The sample
 * type adds an @odata.context URL built from the application base URL, so the example looks like a
 * real OData single-entity payload.
 */
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using System;

namespace ManagementServer.Web.ApiEndpoints.Groups.Notes.Examples
{
    public class CreateGroupNoteResponseExample : OpenApiExampleProvider<CreateGroupNoteResponseExample.GroupNoteWithContext>
    {
        public CreateGroupNoteResponseExample(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider) { }

        public override GroupNoteWithContext GetExample()
        {
            // The date comes from the provider, not from the clock, so the example uses whatever
            // value that provider supplies.
            var creationDate = SwaggerExampleQueryStringValuesProvider.DateTime;
            return new GroupNoteWithContext(ApplicationBaseUrl)
            {
                NoteId = 1,
                Note = "Note 1",
                GroupId = 1,
                UserName = "admin",
                CreationDate = creationDate
            };
        }

        /// <summary>
        /// Extends the API note model only to carry the OData context property that real responses
        /// include.
        /// </summary>
        public class GroupNoteWithContext : GroupNote
        {
            public GroupNoteWithContext(string applicationBaseUrl)
            {
                this.ODataContext = applicationBaseUrl + "/api/$metadata#GroupNotes/$entity";
            }

            [JsonProperty("@odata.context")]
            public virtual string ODataContext { get; internal set; }
        }
    }
}
