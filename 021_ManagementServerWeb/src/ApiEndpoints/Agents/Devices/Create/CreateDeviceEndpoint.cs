/*
 * Handles a POST that adds a device to an agent. It checks the model state, loads the agent by key
 * and checks the caller's permission on it. It then builds an AgentDevice from the request, sends
 * it to the management service through a proxy, and returns the device that comes back as an OData
 * 201 result. A request of the cloud-storage-account subtype is first resolved against a stored
 * S3-compatible account, and that account's data is mapped onto the device. Any other request type
 * is mapped directly. An unknown agent or account is reported by throwing an exception, not by
 * returning a result.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using System;
using System.Linq;
using ManagementServer.Services.BLL.Services;
using System.Data.Entity;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Service.BLL.Models.Agent.Devices;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Agents.Devices;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.ManagementServiceClient;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.Validation;
using Microsoft.AspNet.OData.Results;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using AgentAmazonS3CompatibleDevice = ManagementServer.Service.BLL.Models.Agent.Devices.AgentAmazonS3CompatibleDevice;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Create
{
    [ControllerName("Agents")]
    public class CreateDeviceEndpoint : ODataEndpointBaseSync.WithRequest<long, CreateDeviceRequest>.WithResponse<IActionResult>
    {
        private readonly ManagementServerDatabase database;
        private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;
        /// <summary>
        /// Each request creates its own proxy from this factory, and Handle disposes it.
        /// </summary>
        private readonly ManagementServiceClientProxyFactory managementServiceClientProxyFactory;
        private readonly IMapper mapper;
        private readonly IUserProvider userProvider;
        /// <summary>
        /// Used only to look up the account's user name for callers in the EditStorageServers role.
        /// </summary>
        private readonly ICloudStorageAccountService cloudStorageAccountService;

        public CreateDeviceEndpoint(ManagementServerDatabase database, HttpEndpointPermissionsValidator httpEndpointPermissionsValidator, ManagementServiceClientProxyFactory managementServiceClientProxyFactory, IMapper mapper, IUserProvider userProvider, ICloudStorageAccountService cloudStorageAccountService)
        {
            this.database = database;
            this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
            this.managementServiceClientProxyFactory = managementServiceClientProxyFactory;
            this.mapper = mapper;
            this.userProvider = userProvider;
            this.cloudStorageAccountService = cloudStorageAccountService;
        }

        /// <summary>
        /// The role check happens before Handle runs, and the body is bound from JSON. The
        /// remaining attributes document the 201, 400, 401, 403, 404 and 500 outcomes.
        /// </summary>
        [HttpPost]
        [ODataRoute("Agents({key})/Devices")]
        [ActionName("PostDevices")]
        [AuthorizeAnyRole("EditAgents")]
        [EnableSecureQuery]
        [OpenApiOperation("CreateDevice")]
        [OpenApiTags("Agents")]
        [ConsumesJson]
        [OpenApiRequestExample(typeof(CreateDeviceRequest), typeof(Examples.CreateDeviceRequestExamples))]
        [OpenApiResponseExample(201, typeof(Examples.CreateDeviceResponseExamples))]
        [RequiresValidModelState]
        [ProducesODataStatus201CreatedResponse(typeof(Device))]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserIsForbiddenFromAccessingAgentResponse]
        [ProducesStatus404NotFoundResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override IActionResult Handle([FromRoute] long key, [FromBody] CreateDeviceRequest request)
        {
            // Returns a 400 validation problem before any database work if binding or validation
            // failed.
            if (!ModelState.IsValid)
            {
                return ValidationProblem(ModelState);
            }

            // SingleOrDefault returns null when no agent has this id, and it throws if more than
            // one does.
            var agent = database.agents.SingleOrDefault(m => m.AgentId == key);
            if (agent == null)
            {
                throw new AgentIdNotFoundException(key);
            }

            // Runs only after the agent is known to exist, so an unknown id produces the not-found
            // exception and never reaches the permission check.
            httpEndpointPermissionsValidator.ValidateAgentPermission(agent.AgentId);

            AgentDevice device;

            // The pattern match takes this branch only for the cloud-storage-account subtype.
            // Every other request type falls through to the plain mapping in the else branch.
            if (request is CreateAmazonS3CompatibleDeviceFromCloudStorageAccount createAmazonS3CompatibleDeviceFromCloudStorageAccount)
            {
                long cloudStorageAccountId = createAmazonS3CompatibleDeviceFromCloudStorageAccount.CloudStorageAccountId;

                // By default the account must belong to the calling user.
                string userName = userProvider.GetName();
                // For callers in the EditStorageServers role, the caller's name is replaced by the
                // user name the service returns for this account id.
                if (User.IsInRole("EditStorageServers")) 
                {
                    userName = cloudStorageAccountService.GetUserNameForAmazonS3CompatibleCloudStorageAccount(cloudStorageAccountId);
                }

                // Include loads the related storage server together with the account. The filter
                // requires both the user name and the id to match, so an existing id tied to a
                // different user counts as not found.
                AmazonS3CompatibleCloudStorageAccount s3CompatibleCloudStorageAccount = database.AmazonS3CompatibleCloudStorageAccounts
                    .Include(x => x.AmazonS3CompatibleStorageServer)
                    .SingleOrDefault(x => x.User.UserName == userName && x.AmazonS3CompatibleCloudStorageAccountId == cloudStorageAccountId);
                if (s3CompatibleCloudStorageAccount == null)
                {
                    throw new AmazonS3CompatibleCloudStorageAccountNotFoundException(cloudStorageAccountId);
                }

                // The first map builds a new AgentAmazonS3CompatibleDevice from the request. The
                // second map writes the account's values onto that same instance, so wherever both
                // map a member, the account's value wins.
                device = mapper.Map<CreateAmazonS3CompatibleDeviceFromCloudStorageAccount, AgentAmazonS3CompatibleDevice>(createAmazonS3CompatibleDeviceFromCloudStorageAccount);
                mapper.Map<AmazonS3CompatibleCloudStorageAccount, AgentAmazonS3CompatibleDevice>(s3CompatibleCloudStorageAccount, device as AgentAmazonS3CompatibleDevice);
            }
            else
            {
                // All other request subtypes are mapped according to the mapper's configuration
                // for CreateDeviceRequest to AgentDevice.
                device = mapper.Map<CreateDeviceRequest, AgentDevice>(request);
            }

            Guid agentGuid = agent.AgentGuid;
            // The using block disposes the proxy when it exits, including when AddAgentDevice
            // throws.
            using (ManagementServiceClientProxy proxy = managementServiceClientProxyFactory.Create())
            {
                // The response is built from the device the service returns, not from the one that
                // was sent, so values filled in by the service appear in the 201 body.
                AgentDevice agentDevice = proxy.AddAgentDevice(agentGuid, device);
                // Clears cached query results for the AgentAmazonS3CompatibleDevice set after
                // every add, whatever the device type.
                Database.Model.DatabaseConfiguration.Cache.InvalidateSets(new[] { "AgentAmazonS3CompatibleDevice" });

                Device entity = mapper.Map<AgentDevice, Device>(agentDevice);
                return new CreatedODataResult<Device>(entity);
            }
        }
    }
}
