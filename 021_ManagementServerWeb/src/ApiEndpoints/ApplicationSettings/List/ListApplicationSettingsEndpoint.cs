/*
 * Serves the application settings list as an OData GET, open to callers holding either the view or
 * the edit settings permission. Handle builds a query over the application_settings table and
 * projects it to the ApplicationSetting model with the AutoMapper configuration. No rows are read
 * inside the method. The returned IQueryable runs only when the response is enumerated, after any
 * query options have been composed onto it.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using ManagementServer.Database.Model;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Swagger;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;

namespace ManagementServer.Web.ApiEndpoints.ApplicationSettings.List
{
    /// <summary>
    /// The endpoint for querying application settings.
    /// </summary>
    [ControllerName("ApplicationSettings")]
    public class ListApplicationSettingsEndpoint : ODataEndpointBaseSync.WithResponse<IQueryable<ApplicationSetting>>
    {
        /// <summary>
        /// Read only through the application_settings set; this endpoint never writes.
        /// </summary>
        private readonly ManagementServerDatabase database;
        private readonly IMapper mapper;

        /// <summary>
        /// Constructs an instance of an endpoint.
        /// </summary>
        public ListApplicationSettingsEndpoint(ManagementServerDatabase database, IMapper mapper)
        {
            this.database = database;
            this.mapper = mapper;
        }

        /// <summary>
        /// Gets a collection of application settings.
        /// </summary>
        /// <returns>The collection of settings and values.</returns>
        [HttpGet]
        [ODataRoute("ApplicationSettings")]
        [ActionName("Get")]
        [EnableSecureQuery]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewSettings, ManagementServer.Common.PermissionConstants.EditSettings)]
        [OpenApiOperation("GetApplicationSettings")]
        [OpenApiTags("ApplicationSettings")]
        [OpenApiResponseExample(StatusCodes.Status200OK, typeof(Examples.ListApplicationSettingsExampleResponse))]
        [ProducesStatus200OKResponse(typeof(ODataValue<IEnumerable<ApplicationSetting>>))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override IQueryable<ApplicationSetting> Handle()
        {
            // ProjectTo turns the mapping configuration into a select expression, so the database
            // returns only the mapped columns instead of whole entities that are mapped afterwards
            // in memory.
            return database.application_settings.ProjectTo<ApplicationSetting>(mapper.ConfigurationProvider);
        }
    }
}
