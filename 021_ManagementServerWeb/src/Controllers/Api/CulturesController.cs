/*
 * Serves an OData collection of the neutral and specific cultures known to the runtime, each
 * reduced to its names, its calendar and a few date and number format patterns. Callers must pass
 * ODataAuthorize, and the result is returned as an IQueryable so that OData query options can be
 * applied to it in memory.
 */
using System.Linq;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.Security;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc;
using Microsoft.OData.UriParser;
using NSwag.Annotations;

namespace ManagementServer.Web.Controllers.Api
{
    [ODataAuthorize]
    [ODataRoutePrefix("Cultures")]
    public class CulturesController : ODataController
    {
        /// <returns>A collections of cultures.</returns>
        /// <response code="200">Success</response>
        /// <response code="401">Unauthorized</response>
        /// <response code="403">Forbidden, the user does not have permissions for this resource</response>
        [HttpGet]
        [ODataRoute]
        [EnableSecureQuery]
        [OpenApiOperation("GetCultures")]
        public IQueryable<Culture> Get()
        {
            // The list is rebuilt in memory on every request and wrapped with AsQueryable, so
            // filtering and paging run as LINQ to objects; Calendar holds the calendar's ToString
            // text, which is its type name rather than a localized label.
            return System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.NeutralCultures | System.Globalization.CultureTypes.SpecificCultures)
           .Select(x => new Culture
           {
               NativeName = x.NativeName,
               Name = x.Name,
               Calendar = x.Calendar.ToString(),
               DateTimeFormat = new DateTimeFormatInfo { ShortDatePattern = x.DateTimeFormat.ShortDatePattern, LongTimePattern = x.DateTimeFormat.LongTimePattern },
               NumberFormat = new NumberFormatInfo { NumberDecimalSeparator = x.NumberFormat.NumberDecimalSeparator, NumberGroupSeparator = x.NumberFormat.NumberGroupSeparator }
           }).AsQueryable();
        }
    }
}
