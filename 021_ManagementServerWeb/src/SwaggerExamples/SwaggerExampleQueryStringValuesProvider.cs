using Microsoft.AspNetCore.Http;
using System;

namespace ManagementServer.Web.SwaggerExamples
{
    /// <summary>
    /// Swagger examples query string values provider.
    /// </summary>
    public class SwaggerExampleQueryStringValuesProvider
    {
        /// <summary>
        /// Swagger examples query string values provider constructor.
        /// </summary>
        /// <param name="httpContextAccessor"></param>
        public SwaggerExampleQueryStringValuesProvider(IHttpContextAccessor httpContextAccessor) : this()
        {
            // A missing key gives an empty string, which fails to parse and leaves the UtcNow set
            // by the chained constructor.
            var dateTime = httpContextAccessor.HttpContext.Request.Query["dateTime"].ToString();
            if (DateTime.TryParse(dateTime, out var value))
            {
                // A parsed value with no offset is taken as local time before it is converted to
                // UTC.
                DateTime = value.ToUniversalTime();
            }
        }

        /// <summary>
        /// Swagger examples query string values provider constructor.
        /// </summary>
        protected SwaggerExampleQueryStringValuesProvider()
        {
            // This runs first through this(), so DateTime always has a value even when the query
            // string does not parse.
            DateTime = DateTime.UtcNow;
        }

        /// <summary>
        /// Swagger example date time.
        /// </summary>
        public DateTime DateTime { get; set; }
    }
}
