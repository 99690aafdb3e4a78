/*
 * Supplies the current job id. When given an HTTP context accessor, it reads the "jobId" route
 * value (passing 0 as the GetRouteValue default) and converts it to long. Without an accessor,
 * JobId stays 0 until it is set.
 */
using ManagementServer.Web.Common.Extensions;
using Microsoft.AspNetCore.Http;
using System;

namespace ManagementServer.Web.Common.Models.Jobs
{
    public class JobIdAccessor : IJobIdAccessor
    {
        public JobIdAccessor(IHttpContextAccessor contextAccessor = null)
        {
            if (contextAccessor != null)
            {
                JobId = Convert.ToInt64(contextAccessor.HttpContext.GetRouteValue("jobId", 0));
            }
        }

        public long JobId { get; set; }
    }
}
