/*
 * Answers GET api/Countries with the dictionary from a freshly created CountriesRepository,
 * returned as-is without filtering or paging.
 */
using ManagementServer.Web.Repositories;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using System.Collections.Generic;

namespace ManagementServer.Web.Controllers.Api
{
    [ApiController]
    [Route("api/[controller]")]
    public class CountriesController : ControllerBase
    {
        [HttpGet]
        [OpenApiOperation("GetCountries")]
        public IDictionary<string, string> Get()
        {
            var repository = new CountriesRepository();
            return repository.GetCountries();
        }
    }
}
