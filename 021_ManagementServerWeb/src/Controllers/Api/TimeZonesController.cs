/*
 * Answers GET api/TimeZones by passing the optional country and threshold query values unchanged
 * to a new TimeZonesRepository and returning its dictionary.
 */
using ManagementServer.Web.Repositories;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using System;
using System.Collections.Generic;

namespace ManagementServer.Web.Controllers.Api
{
    [ApiController]
    [Route("api/[controller]")]
    public class TimeZonesController : ControllerBase
    {
        [HttpGet]
        [OpenApiOperation("GetTimeZones")]
        public IDictionary<string, string> Get(string country, DateTimeOffset? threshold)
        {
            var repository = new TimeZonesRepository();

            // Either argument may be null; neither is checked here.
            return repository.GetTimeZones(country, threshold);
        }
    }
}
