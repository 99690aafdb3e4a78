/*
 * Returns the stored value of one application setting, looked up by the name in the route, to
 * callers holding either the view or the edit settings permission.
 */
using System.Linq;
using Ardalis.ApiEndpoints;
using ManagementServer.Database.Model;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Security;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;

namespace ManagementServer.Web.ApiEndpoints.ApplicationSettings.Details
{
    public class GetApplicationSettingValueEndpoint : BaseEndpointSync
    {
        private readonly ManagementServerDatabase database;

        public GetApplicationSettingValueEndpoint(ManagementServerDatabase database)
        {
            this.database = database;
        }

        [HttpGet("api/ApplicationSettings/{settingName}/Value")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewSettings, ManagementServer.Common.PermissionConstants.EditSettings)]
        [OpenApiOperation("GetApplicationSettingValue")]
        [OpenApiTags("ApplicationSettings")]
        [ProducesStatus200OKResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus404NotFoundResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public ActionResult<string> Handle([FromRoute] string settingName)
        {
            // This is an exact match on SettingName. SingleOrDefault yields null when no row
            // matches, which becomes the 404 below, and throws if two rows share the name.
            var setting = database.application_settings.SingleOrDefault(x => x.SettingName == settingName);
            if (setting == null)
            {
                return NotFound();
            }

            // The string converts implicitly to ActionResult<string> and is returned as the
            // response value.
            return setting.SettingValue;
        }
    }
}
