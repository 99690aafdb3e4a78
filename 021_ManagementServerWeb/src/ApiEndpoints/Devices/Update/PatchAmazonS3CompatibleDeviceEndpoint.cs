/*
 * Handles a PATCH on one Amazon S3 compatible device. It loads the stored device, checks the
 * caller's access to its agent, maps the device to the web model, and applies only those changed
 * properties that the device's status allows. After the patch it keeps the encryption and quota
 * pairs consistent, clears the quota size where the account carries a license key, and rejects a
 * size the device may not have. The model validator then runs on the merged model. The result is
 * mapped back onto the loaded entity and handed to AgentDeviceService, whose returned model is
 * mapped again for the response; each validation failure and a Failure status end in a 400
 * validation problem.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ManagementServer.Database.Model;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using ManagementServer.Web.Common.Validation.Agents.Devices;
using ManagementServer.Web.ApiEndpoints.Agents.Devices.Details.Examples;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.SwaggerExamples;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.Validation;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using FluentValidation.AspNetCore;
using ManagementServer.Common;
using AutoMapper;
using NSwag.Annotations;

namespace ManagementServer.Web.ApiEndpoints.Devices.Update
{
    [ControllerName("Devices")]
    [ODataRoutePrefix("Devices")]
    public class PatchAmazonS3CompatibleDeviceEndpoint : ODataEndpointBaseSync.WithRequest<long, Delta<AmazonS3CompatibleDevice>>.WithResponse<IActionResult>
    {
        private readonly ManagementServerDatabase database;
        private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;
        private readonly IMapper mapper;
        private readonly AgentDeviceService agentDeviceService;

        /// <summary>
        /// All four dependencies come from dependency injection and are stored without null checks
        /// for use by Handle.
        /// </summary>
        public PatchAmazonS3CompatibleDeviceEndpoint(ManagementServerDatabase database,
            HttpEndpointPermissionsValidator httpEndpointPermissionsValidator,
            IMapper mapper,
            AgentDeviceService agentDeviceService)
        {
            this.database = database;
            this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
            this.mapper = mapper;
            this.agentDeviceService = agentDeviceService;
        }

        /// <summary>
        /// Updates Amazon S3 compatible device settings.
        /// </summary>
        [HttpPatch]
        [ODataRoute("({key})/Devices.AmazonS3CompatibleDevice")]
        [ActionName("PatchAmazonS3CompatibleDevice")]
        [AuthorizeAnyRole("EditAgents", "AccessAllGroups")]
        [ConsumesJson]
        [ProducesJson]
        [RequiresValidModelState]
        [OpenApiRequestExample(typeof(Delta<AmazonS3CompatibleDevice>), typeof(PatchAmazonS3CompatibleDeviceRequestExamples))]
        [OpenApiResponseExample(StatusCodes.Status200OK, typeof(PatchAmazonS3CompatibleDeviceResponseExample))]
        [ProducesStatus200OKResponse(typeof(AmazonS3CompatibleDevice))]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserIsForbiddenFromAccessingAgentResponse]
        [ProducesStatus404DeviceNotFoundResponse]
        [ProducesStatus415UnsupportedMediaTypeResponse]
        [ProducesStatus500InternalServerErrorResponse]
        [OpenApiOperation("PatchDevice")]
        [OpenApiTags("Devices")]
        public override IActionResult Handle([FromRoute] long key, [FromBody] Delta<AmazonS3CompatibleDevice> request)
        {
            // A route key or Delta body that failed to bind stops here with 400, before any
            // database read.
            if (!ModelState.IsValid)
            {
                return ValidationProblem(ModelState);
            }

            // The account is included because its license key decides the quota reset below;
            // SingleOrDefault gives null on no match and throws if more than one row matched.
            var existingAgentAmazonS3CompatibleDevice = database.AgentAmazonS3CompatibleDevices.Include(x => x.AmazonS3CompatibleCloudStorageAccount).SingleOrDefault(m => m.AgentAmazonS3CompatibleDeviceId == key);
            if (existingAgentAmazonS3CompatibleDevice == null)
            {
                // No result is returned here; the exception carries the type segment and the key.
                throw new AgentDeviceNotFoundException("#Devices.AmazonS3CompatibleDevice", key);
            }

            // The agent id is known only from the stored row, so the access check must follow the
            // lookup and precede any change.
            httpEndpointPermissionsValidator.ValidateAgentPermission(existingAgentAmazonS3CompatibleDevice.AgentId);

            // The patch is applied to this mapped copy rather than to the entity, so a rejected
            // request leaves the loaded entity unchanged.
            var updatedAgentAmazonS3CompatibleDeviceModel = mapper.Map<AgentAmazonS3CompatibleDevice, AmazonS3CompatibleDevice>(existingAgentAmazonS3CompatibleDevice);

            // Credentials, encryption and quota fields may change in any device status.
            var allowedChangedPropertyNames = new List<string>
            {
                nameof(AmazonS3CompatibleDevice.AccessKeyId), nameof(AmazonS3CompatibleDevice.SecretAccessKey), nameof(AmazonS3CompatibleDevice.Encrypted), nameof(AmazonS3CompatibleDevice.EncryptionKey), nameof(AmazonS3CompatibleDevice.Quota),
                nameof(AmazonS3CompatibleDevice.QuotaInGigabytes)
            };
            // Name, location and identity fields are added to the allowed list only while adding
            // the device is pending or has failed.
            if (existingAgentAmazonS3CompatibleDevice.DeviceStatusType == DeviceStatusType.AddDevicePending || existingAgentAmazonS3CompatibleDevice.DeviceStatusType == DeviceStatusType.AddDeviceFailed)
            {
                allowedChangedPropertyNames.AddRange(new[]
                    {
                        nameof(AmazonS3CompatibleDevice.Name),
                        nameof(AmazonS3CompatibleDevice.URL),
                        nameof(AmazonS3CompatibleDevice.BucketName),
                        nameof(AmazonS3CompatibleDevice.UserName),
                        nameof(AmazonS3CompatibleDevice.BackupDirectory),
                        nameof(AmazonS3CompatibleDevice.Domain),
                        nameof(AmazonS3CompatibleDevice.MachineName)
                    }
                );
            }

            // ValidateReadOnlyFields gets the request, the current model and the allowed names;
            // anything it records in ModelState is returned as 400 before the patch touches the
            // model.
            ValidateReadOnlyFields(request, updatedAgentAmazonS3CompatibleDeviceModel, allowedChangedPropertyNames);
            if (!ModelState.IsValid)
            {
                return ValidationProblem(ModelState);
            }

            // Captured before Patch overwrites it, so the validator receives the stored encryption
            // state, not the patched one.
            var oldEncrypted = updatedAgentAmazonS3CompatibleDeviceModel.Encrypted;

            // Only properties present in the request body are copied onto the model; absent ones
            // keep their stored values.
            request.Patch(updatedAgentAmazonS3CompatibleDeviceModel);

            var changedPropertyNames = request.GetChangedPropertyNames().ToList();

            // Sending only EncryptionKey as null turns encryption off; a non-null key sent alone
            // leaves Encrypted as stored.
            if (changedPropertyNames.Contains(nameof(AmazonS3CompatibleDevice.EncryptionKey)) && !changedPropertyNames.Contains(nameof(AmazonS3CompatibleDevice.Encrypted)))
            {
                if (request.TryGetPropertyValue(nameof(AmazonS3CompatibleDevice.EncryptionKey), out var encryptionKey) && encryptionKey == null)
                {
                    updatedAgentAmazonS3CompatibleDeviceModel.Encrypted = false;
                }
            }

            // Sending only Encrypted as false drops the stored key, so a body holding just that
            // field yields Encrypted false and EncryptionKey null.
            if (changedPropertyNames.Contains(nameof(AmazonS3CompatibleDevice.Encrypted)) && !changedPropertyNames.Contains(nameof(AmazonS3CompatibleDevice.EncryptionKey)))
            {
                if (request.TryGetPropertyValue(nameof(AmazonS3CompatibleDevice.Encrypted), out var encrypted) && !(bool)encrypted)
                {
                    updatedAgentAmazonS3CompatibleDeviceModel.EncryptionKey = null;
                }
            }

            // A null QuotaInGigabytes sent alone turns Quota off; when both fields are sent,
            // neither pairing rule runs and the validator judges the pair.
            if (changedPropertyNames.Contains(nameof(AmazonS3CompatibleDevice.QuotaInGigabytes)) && !changedPropertyNames.Contains(nameof(AmazonS3CompatibleDevice.Quota)))
            {
                if (request.TryGetPropertyValue(nameof(AmazonS3CompatibleDevice.QuotaInGigabytes), out var quota) && quota == null)
                {
                    updatedAgentAmazonS3CompatibleDeviceModel.Quota = false;
                }
            }

            // Quota false sent alone clears the size to the default of its nullable type, which is
            // null.
            if (changedPropertyNames.Contains(nameof(AmazonS3CompatibleDevice.Quota)) && !changedPropertyNames.Contains(nameof(AmazonS3CompatibleDevice.QuotaInGigabytes)))
            {
                if (request.TryGetPropertyValue(nameof(AmazonS3CompatibleDevice.Quota), out var quota) && !(bool)quota)
                {
                    updatedAgentAmazonS3CompatibleDeviceModel.QuotaInGigabytes = default;
                }
            }

            // When the account has a backup client license key, the size is cleared whatever the
            // request sent, so the size check below cannot fail for such a device.
            if (existingAgentAmazonS3CompatibleDevice.AmazonS3CompatibleCloudStorageAccount?.BackupClientLicenseKey != null)
            {
                updatedAgentAmazonS3CompatibleDeviceModel.QuotaInGigabytes = default;
            }

            // A quota size is allowed only for a managed device with no cloud storage account id;
            // for any other device a non-null size returns 400. The web model carries no account id,
            // so the stored device's link to an account is the one checked.
            if (!updatedAgentAmazonS3CompatibleDeviceModel.Managed || existingAgentAmazonS3CompatibleDevice.AmazonS3CompatibleCloudStorageAccountId.HasValue)
            {
                if (updatedAgentAmazonS3CompatibleDeviceModel.QuotaInGigabytes.HasValue)
                {
                    ModelState.AddModelError(nameof(AmazonS3CompatibleDevice.QuotaInGigabytes), $"{nameof(AmazonS3CompatibleDevice.QuotaInGigabytes)} must be empty.");
                    return ValidationProblem(ModelState);
                }
            }

            // The merged model is validated, not the raw request, together with the pre-patch
            // Encrypted value; errors are added with no prefix, under the validator's property
            // names.
            var validator = new AmazonS3CompatibleDevice.AmazonS3CompatibleDeviceValidator(true, oldEncrypted);
            var validationResults = validator.Validate(updatedAgentAmazonS3CompatibleDeviceModel);
            if (!validationResults.IsValid)
            {
                validationResults.AddToModelState(ModelState, null);
                return ValidationProblem(ModelState);
            }

            // AutoMapper's overload that takes a destination writes the merged values into the
            // loaded entity instance instead of building a new one.
            existingAgentAmazonS3CompatibleDevice = mapper.Map<AmazonS3CompatibleDevice, AgentAmazonS3CompatibleDevice>(updatedAgentAmazonS3CompatibleDeviceModel, existingAgentAmazonS3CompatibleDevice);

            // On a Failure status, the service's DeviceStatus text becomes a model error with an
            // empty key and is returned as 400.
            var agentAmazonS3CompatibleDevice = agentDeviceService.UpdateAgentDevice(existingAgentAmazonS3CompatibleDevice);
            if (agentAmazonS3CompatibleDevice.DeviceStatusType == DeviceStatusType.Failure)
            {
                ModelState.AddModelError(string.Empty, agentAmazonS3CompatibleDevice.DeviceStatus);
                return ValidationProblem(ModelState);
            }

            // The response is mapped from the service's model, not from the entity, so it shows
            // the state the service reports.
            var updatedModel = mapper.Map<Service.BLL.Models.Agent.Devices.AgentAmazonS3CompatibleDevice, AmazonS3CompatibleDevice>(agentAmazonS3CompatibleDevice);

            // Under OData rules, Updated returns 204 unless the request's Prefer header asks for
            // the representation, in which case it returns 200 with the model.
            return Updated(updatedModel);
        }
    }
}
