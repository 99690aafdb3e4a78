/*
 * Updates one local device of an agent from an OData PATCH body. It loads the stored row with its
 * agent and passes the agent id to the permission validator. It maps the row to the API shape and
 * rejects changes to fields that are read-only for the device's current status. The delta is then
 * applied to that copy, explicit nulls for password and encryption key are honoured, and the whole
 * merged device is validated. The result is mapped back onto the stored entity and handed to the
 * management service. After that the cached local-device set is invalidated, and the service's
 * answer is returned, or reported as a validation problem when its status is failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc;
using System.Data.Entity;
using AutoMapper;
using FluentValidation.AspNetCore;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.ApiEndpoints.Devices.Update.Examples;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.Common.Models.Agents.Devices.Local;
using ManagementServer.Web.Common.Validation.Agents.Devices;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.ManagementServiceClient;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;
using ManagementServer.Web.Validation;
using NSwag.Annotations;

namespace ManagementServer.Web.ApiEndpoints.Devices.Update
{    
    /// <summary>
    /// Takes the device key from the route and a Delta of LocalDevice from the body, and handles
    /// the request synchronously.
    /// </summary>
    [ControllerName( "Devices" )]
    [ODataRoutePrefix( "Devices" )]
    public class PatchLocalDeviceEndpoint : ODataEndpointBaseSync.WithRequest<long, Delta<LocalDevice>>.WithResponse<IActionResult>
    {
        /// <summary>
        /// Source of the stored AgentLocalDevice row, loaded with its Agent so the agent's GUID is
        /// at hand for the service call.
        /// </summary>
        private readonly ManagementServerDatabase database;
        private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;
        /// <summary>
        /// Creates a disposable service client for each request, released when the using block
        /// ends.
        /// </summary>
        private readonly ManagementServiceClientProxyFactory managementServiceClientProxyFactory;
        /// <summary>
        /// Converts entity to DTO, DTO back onto the existing entity, entity to the BLL model, and
        /// the service's BLL result to the response DTO.
        /// </summary>
        private readonly IMapper mapper;

        /// <summary>
        /// Constructor
        /// </summary>
        public PatchLocalDeviceEndpoint( ManagementServerDatabase database, HttpEndpointPermissionsValidator httpEndpointPermissionsValidator, ManagementServiceClientProxyFactory managementServiceClientProxyFactory, IMapper mapper )
        {
            this.database = database;
            this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
            this.managementServiceClientProxyFactory = managementServiceClientProxyFactory;
            this.mapper = mapper;
        }

        /// <summary>
        /// Update a local device
        /// </summary>
        /// <param name="key">The device's primary key value i.e. '2'</param>
        /// <param name="request">The updated device resource</param>
        /// <response code="200">The device was updated successfully</response>
        [HttpPatch]
        [ODataRoute("({key})/Devices.LocalDevice")]
        [ActionName("PatchLocalDevice")]
        [AuthorizeAnyRole("EditAgents", "AccessAllGroups")]
        [ConsumesJson]
        [ProducesJson]
        [RequiresValidModelState]
        [OpenApiRequestExample(typeof(Delta<LocalDevice>), typeof(PatchLocalDeviceRequestExamples))]
        [OpenApiResponseExample(200, typeof(PatchLocalDeviceResponseExample))]
        [ProducesStatus200OKResponse( typeof( LocalDevice ) )]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserIsForbiddenFromAccessingAgentResponse]
        [ProducesStatus404NotFoundResponse]
        [ProducesStatus415UnsupportedMediaTypeResponse]
        [ProducesStatus500InternalServerErrorResponse]
        [OpenApiOperation("PatchDevice")]
        [OpenApiTags("Devices")]
        public override IActionResult Handle([FromRoute] long key, [FromBody] Delta<LocalDevice> request)
        {
            // Reports binding and attribute validation errors before any database work is done.
            if (!ModelState.IsValid)
            {
                return this.ValidationProblem(ModelState);
            }

            // SingleOrDefault gives null when no row has this key, which is turned into the
            // exception below.
            var agentLocalDevice = database.AgentLocalDevices.Include(x => x.Agent).SingleOrDefault(m => m.AgentLocalDeviceId == key);
            if ( agentLocalDevice == null )
            {
                // Thrown rather than returned, so the response comes from whatever handles
                // AgentDeviceNotFoundException.
                throw new AgentDeviceNotFoundException( "#Devices.LocalDevice", key );
            }

            // Are we permitted to access this agent
            httpEndpointPermissionsValidator.ValidateAgentPermission(agentLocalDevice.AgentId);

            // Map to DTO so the delta properties match
            var localDevice = mapper.Map<AgentLocalDevice, LocalDevice>(agentLocalDevice);

            // Names of properties the patch may not change. The list goes to
            // ValidateReadOnlyFields with the current DTO, and its outcome is read back through
            // ModelState below.
            var readOnlyPropertiesToValidate = new List<string>
            {
                nameof(LocalDevice.Domain),
                nameof(LocalDevice.UserName),
                nameof(LocalDevice.Password),
                nameof(LocalDevice.EncryptionKey)
            };

            // While an add is pending or has failed, Name and Path are locked too, so such a
            // device is checked against six names instead of four.
            if (agentLocalDevice.DeviceStatusType == DeviceStatusType.AddDevicePending ||
                agentLocalDevice.DeviceStatusType == DeviceStatusType.AddDeviceFailed)
            {
                readOnlyPropertiesToValidate.AddRange(new[] {nameof(LocalDevice.Name), nameof(LocalDevice.Path)});
            }

            ValidateReadOnlyFields(request, localDevice, readOnlyPropertiesToValidate);

            // Reports read-only violations before the delta touches the DTO.
            if (!ModelState.IsValid)
            {
                return this.ValidationProblem(ModelState);
            }            

            // Only the properties present in the body are copied, so every other property keeps
            // the value mapped from the database.
            request.Patch(localDevice);

            var changedPropertyValues = request.GetChangedPropertyNames();

            // An explicit null for EncryptionKey shows up as a changed property and clears it;
            // TryGetPropertyValue answers null for a property left out as well, so when the key is
            // left out, the stored value stays as it is.
            if (changedPropertyValues.Contains( nameof( LocalDevice.EncryptionKey ) ) &&
                request.TryGetPropertyValue(nameof(LocalDevice.EncryptionKey), out var encryptionKeyValue) &&
                encryptionKeyValue == null)
            {
                localDevice.EncryptionKey = null;
            }

            // Password follows the same rule as the encryption key: an explicit null clears it,
            // and leaving it out keeps the stored value.
            if (changedPropertyValues.Contains( nameof( LocalDevice.Password ) ) &&
                request.TryGetPropertyValue(nameof(LocalDevice.Password), out var passwordValue) &&
                passwordValue == null)
            {
                localDevice.Password = null;
            }

            // The whole patched device is validated, not just the delta, so a combination of old
            // and new values must also be valid. The encryption key is not checked: a patch can only
            // clear it, never set a new one.
            var validator = new Common.Validation.Agents.Devices.LocalDeviceValidator<LocalDevice>(false);
            var validationResult = validator.Validate(localDevice);
            if (!validationResult.IsValid)
            {
                // A null prefix files each error under its bare property name.
                validationResult.AddToModelState(ModelState, null);
                return this.ValidationProblem(ModelState);
            }

            // Map patches back to the dbObject
            agentLocalDevice = mapper.Map<LocalDevice, AgentLocalDevice>( localDevice, agentLocalDevice );

            // Agent is populated by the Include in the query above, so no further lookup is needed
            // for the GUID.
            var agentGuid = agentLocalDevice.Agent.AgentGuid;

            using (var managementServiceClient = managementServiceClientProxyFactory.Create())
            {
                // The service receives the BLL model of the merged entity, not the DTO.
                var agentLocalDeviceBLL = mapper.Map<AgentLocalDevice, ManagementServer.Service.BLL.Models.Agent.Devices.AgentLocalDevice>(agentLocalDevice);
                var agentDevice = managementServiceClient.UpdateAgentDevice(agentGuid, agentLocalDeviceBLL);

                // Know our cache is invalidated
                DatabaseConfiguration.Cache.InvalidateSets(new[] { nameof(AgentLocalDevice) });

                // By now the cache has already been invalidated. A Failure status becomes a 400
                // validation problem with DeviceStatus as a model-level error under the empty key.
                if (agentDevice.DeviceStatusType == DeviceStatusType.Failure)
                {
                    ModelState.AddModelError(string.Empty, agentDevice.DeviceStatus);
                    return this.ValidationProblem(ModelState);
                }

                // The service's device is cast to the local BLL type and mapped to the DTO sent
                // back to the caller.
                var result = mapper.Map<ManagementServer.Service.BLL.Models.Agent.Devices.AgentLocalDevice, LocalDevice>(agentDevice as ManagementServer.Service.BLL.Models.Agent.Devices.AgentLocalDevice);

                // OData's Updated result answers 204 by default, or 200 with this body when the
                // client asks for the representation.
                return Updated(result);
            }
        }
    }
}
