/*
 * Exposes the application_settings table as an OData entity set, with a single-row read that
 * projects rows to the ApplicationSetting model, plus full replace, create, partial update and
 * delete. Reads accept either the view or the edit settings permission, while every write needs
 * the edit permission. Writes change entities tracked by the shared Database context and persist
 * them with SaveChanges. The IgnoreSSLCertificateErrors setting is checked to hold a boolean
 * value, and after a successful save Put and Patch pass that value to SslCertificateValidator.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Constants;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.ManagementServiceClient;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using ApplicationSetting = ManagementServer.Web.Common.Models.ApplicationSetting;

namespace ManagementServer.Web.Controllers.OData
{
    [ODataRoutePrefix("ApplicationSettings")]
    [ODataAuthorize]
    public class ApplicationSettingsController : BaseODataController
    {
        public ApplicationSettingsController(IMapper mapper, IUserProvider userProvider, UserService userService, ManagementServerDatabase database, HttpEndpointPermissionsValidator httpEndpointPermissionsValidator) :base(mapper, userProvider, userService, database, httpEndpointPermissionsValidator)
        {
        }

        [EnableSecureQuery]
        [ODataRoute("({key})")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewSettings, ManagementServer.Common.PermissionConstants.EditSettings)]
        [NSwag.Annotations.OpenApiOperation("GetApplicationSetting")]
        public SingleResult<ApplicationSetting> Get([FromRoute] long key)
        {
            // ProjectTo builds the mapping into the query itself, so only the matching row's
            // mapped columns are fetched when the query finally runs.
            var result = Database.application_settings
                .Where(x => x.SettingId == key)
                .ProjectTo<ApplicationSetting>(Mapper.ConfigurationProvider);

            // SingleResult wraps the still-unexecuted query so the query attribute can apply
            // request options to it before it is run.
            return SingleResult.Create(result);
        }

        [ConsumesJson]
        [ODataRoute("({key})")]
        [ProducesStatus204NoContentResponse]
        [Authorize(Roles = ManagementServer.Common.PermissionConstants.EditSettings)]
        [NSwag.Annotations.OpenApiOperation("UpdateApplicationSetting")]
        public IActionResult Put([FromRoute] long key, [FromBody] ApplicationSetting update)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // A mismatch throws instead of returning BadRequest, for example a PUT to (5) whose
            // body carries SettingId 6 is rejected before any database lookup.
            if (key != update.SettingId)
            {
                throw new ValidationException("The key from the url must match the key of the entity in the body");
            }

            var entity = Database.application_settings.Find(key);
            if (entity == null)
            {
                return NotFound();
            }

            entity.SettingName = update.SettingName;
            entity.SettingValue = update.SettingValue;

            // The check runs after the copy but before SaveChanges, so a value such as "yes" for
            // this setting never reaches the database.
            if (update.SettingName == "IgnoreSSLCertificateErrors" && !bool.TryParse(update.SettingValue, out _))
            {
                throw new ValidationException("The setting value must be true or false.");
            }

            try
            {
                Database.SaveChanges();

                // The validator is updated only once the save has succeeded, and bool.Parse cannot
                // throw here because the same value already passed TryParse above.
                if (update.SettingName == "IgnoreSSLCertificateErrors")
                {
                    var ignoreSslCertificateErrors = bool.Parse(update.SettingValue);
                    SslCertificateValidator.IgnoreSslCertificateErrors(ignoreSslCertificateErrors);
                }
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency failure becomes 404 only when the row has disappeared in the
                // meantime; any other conflict is rethrown to the caller.
                if (!ApplicationSettingExists(key))
                {
                    return NotFound();
                }
                throw;
            }

            return Updated(entity);
        }

        [ODataRoute]
        [ProducesODataStatus201CreatedResponse(typeof(ApplicationSetting))]
        [Authorize(Roles = ManagementServer.Common.PermissionConstants.EditSettings)]
        [NSwag.Annotations.OpenApiOperation("AddApplicationSetting")]
        public IActionResult Post([FromBody] ApplicationSetting applicationSetting)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // The saved entity is mapped back to the model so the response carries values set
            // during the save, such as the generated SettingId.
            var entity = Mapper.Map<ApplicationSetting, application_settings>(applicationSetting);
            Database.application_settings.Add(entity);
            Database.SaveChanges();

            applicationSetting = Mapper.Map<application_settings, ApplicationSetting>(entity);

            return Created(applicationSetting);
        }

        [ConsumesJson]
        [AcceptVerbs("PATCH")]
        [ODataRoute("({key})")]
        [ProducesStatus204NoContentResponse]
        [Authorize(Roles = ManagementServer.Common.PermissionConstants.EditSettings)]
        [NSwag.Annotations.OpenApiOperation("PatchApplicationSetting")]
        public IActionResult Patch([FromRoute] long key, Delta<ApplicationSetting> patch)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            var entity = Database.application_settings.Find(key);
            if (entity == null)
            {
                return NotFound();
            }

            // Delta copies only the properties present in the request body onto the tracked
            // entity, leaving the others as loaded.
            patch.Patch(entity);

            // Validation runs against the patched entity rather than the incoming delta, so rules
            // on the stored shape are enforced after merging.
            var validationSuccessful = TryValidateModel(entity);
            if (!validationSuccessful)
            {
                return BadRequest(ModelState);
            }

            // Stays false unless the setting is the SSL one, in which case TryParse below
            // overwrites it with the parsed value reused after the save.
            bool ignoreSslCertificateErrors = false;
            // The name tested is the entity's after patching, so a patch that renames a setting to
            // IgnoreSSLCertificateErrors is also subject to the boolean check.
            if (entity.SettingName == "IgnoreSSLCertificateErrors" && !bool.TryParse(entity.SettingValue, out ignoreSslCertificateErrors))
            {
                throw new ValidationException("The setting value must be true or false.");
            }

            try
            {
                Database.SaveChanges();

                if (entity.SettingName == "IgnoreSSLCertificateErrors")
                {
                    SslCertificateValidator.IgnoreSslCertificateErrors(ignoreSslCertificateErrors);
                }
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!ApplicationSettingExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            var result = Mapper.Map<application_settings, ApplicationSetting>(entity);

            return Updated(result);
        }

        [ODataRoute("({key})")]
        [ProducesStatus204NoContentResponse]
        [Authorize(Roles = ManagementServer.Common.PermissionConstants.EditSettings)]
        [NSwag.Annotations.OpenApiOperation("DeleteApplicationSetting")]
        public IActionResult Delete([FromRoute] long key)
        {
            // Find checks entities already tracked by the context before querying the database,
            // and a missing key yields 404 without any delete.
            var entity = Database.application_settings.Find(key);
            if (entity == null)
            {
                return NotFound();
            }

            Database.application_settings.Remove(entity);
            Database.SaveChanges();

            return NoContent();
        }

        private bool ApplicationSettingExists(long key)
        {
            // Count issues a fresh database query, so it reflects rows removed by other requests
            // rather than this context's tracked entity.
            return Database.application_settings.Count(e => e.SettingId == key) > 0;
        }
    }
}
