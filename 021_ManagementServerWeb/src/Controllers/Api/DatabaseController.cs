/*
 * Gives callers who satisfy the admin policy an endpoint, hidden from the API description, that
 * clears cached database configuration data. With no key in the route it clears the whole cache;
 * with a key it clears only that entry. Failures are logged with their full text and then
 * rethrown, so the caller still receives the error.
 */
using System;
using ManagementServer.Database.Model;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Security;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace ManagementServer.Web.Controllers.Api
{
    [AuthorizeRedirect(Policy = "admin")]
    [ApiController]
    [ApiExplorerSettings(IgnoreApi = true)]
    [Route("api/[controller]")]
    public class DatabaseController : ControllerBase
    {
        private readonly ILogger<DatabaseController> logger;

        public DatabaseController(ILogger<DatabaseController> logger)
        {
            this.logger = logger;
        }

        [HttpPost("ClearCache/{cacheKey?}")]
        public IActionResult ClearCache(string cacheKey = null)
        {
            try
            {
                // The optional route segment binds to null when omitted; for example, POST
                // api/Database/ClearCache clears everything.
                if (cacheKey == null)
                {
                    DatabaseConfiguration.ClearCache();
                }
                else
                {
                    DatabaseConfiguration.ClearCache(cacheKey);
                }

                return Ok();
            }
            catch (Exception ex)
            {
                logger.LogError(ex.ToString());
                throw;
            }
        }
    }
}
