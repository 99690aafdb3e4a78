/*
 * Supplies two named sample Job bodies for the create-job request in the OpenAPI document: a file
 * backup first, then a file restore. The constructor only hands its two services to the base
 * class. GetExamples builds each sample from ApplicationBaseUrl.
 */
using System.Collections.Generic;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Swagger;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.SwaggerExamples
{
    /// <summary>
    /// Sample bodies for creating an agent job: a file backup and a file restore.
    /// </summary>
    public class CreateJobRequestExamples : MultipleExamplesProvider<Job>
    {
        public CreateJobRequestExamples(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        /// <summary>
        /// Because this is an iterator, the samples are built anew each time the sequence is
        /// enumerated.
        /// </summary>
        public override IEnumerable<IOpenApiExample<Job>> GetExamples()
        {
            yield return new OpenApiExample<Job>("File backup", new CreateFileBackupJobRequestExample(ApplicationBaseUrl));
            yield return new OpenApiExample<Job>("File restore", new CreateFileRestoreJobRequestExample(ApplicationBaseUrl));
        }
    }
}
