/*
 * Builds the sample listing of an agent's jobs: an ODataValueWithJobsContext created from
 * ApplicationBaseUrl, whose Value holds the backup and restore job responses. Reusing the two
 * create-job response samples keeps the listed jobs identical to those single-job samples.
 */
using System.Collections.Generic;
using System.Linq;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Swagger;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.SwaggerExamples
{
    /// <summary>
    /// Sample response listing an agent's jobs.
    /// </summary>
    public class GetJobsResponseExamples : OpenApiExampleProvider<ODataValueWithJobsContext<IQueryable<Job>>>
    {
        public GetJobsResponseExamples(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override ODataValueWithJobsContext<IQueryable<Job>> GetExample()
        {
            // The list is wrapped with AsQueryable to match the IQueryable<Job> type argument. The
            // queryable runs in memory over the two jobs, in the order given.
            return new ODataValueWithJobsContext<IQueryable<Job>>(ApplicationBaseUrl)
            {
                Value = new List<Job>
                {
                    new CreateFileBackupJobResponseExample(ApplicationBaseUrl),
                    new CreateFileRestoreJobResponseExample(ApplicationBaseUrl)
                }.AsQueryable()
            };
        }
    }
}
