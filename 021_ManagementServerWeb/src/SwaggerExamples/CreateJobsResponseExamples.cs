/*
 * Supplies two named sample Job responses for the create-job operation: a file backup first, then
 * a file restore. The constructor passes its two services straight to the base class. GetExamples
 * builds each sample from ApplicationBaseUrl.
 */
using System.Collections.Generic;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Swagger;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.SwaggerExamples
{
    /// <summary>
    /// Sample responses to creating an agent job: a file backup and a file restore.
    /// </summary>
    public class CreateJobsResponseExamples : MultipleExamplesProvider<Job>
    {
        public CreateJobsResponseExamples(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        /// <summary>
        /// The titles match those of the request samples, so the request list and the response list
        /// line up by name.
        /// </summary>
        public override IEnumerable<IOpenApiExample<Job>> GetExamples()
        {
            yield return new OpenApiExample<Job>("File backup", new CreateFileBackupJobResponseExample(ApplicationBaseUrl));
            yield return new OpenApiExample<Job>("File restore", new CreateFileRestoreJobResponseExample(ApplicationBaseUrl));
        }
    }
}
