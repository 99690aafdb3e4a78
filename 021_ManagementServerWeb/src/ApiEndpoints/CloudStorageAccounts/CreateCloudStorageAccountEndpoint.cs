/*
 * Handles POST requests that create a cloud storage account on the OData CloudStorageAccounts
 * route. After model validation only the Amazon S3 compatible request subtype is accepted: its
 * storage server is either set to the default one or checked against the caller's permissions. The
 * request is then mapped to a database entity owned by the current user, saved, and mapped back to
 * the API model with the request's OData query options. Any other subtype yields a validation
 * problem. The example providers named in the attributes supply the documented request and
 * response samples.
 */
using System.Linq;
using AutoMapper;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Results;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Models.StorageServers;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;
using ManagementServer.Web.Validation;
using NJsonSchema.Converters;
using NSwag.Annotations;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.CloudStorageAccounts
{
    [ControllerName("CloudStorageAccounts")]
    public class CreateCloudStorageAccountEndpoint : ODataEndpointBaseSync.WithRequest<CreateCloudStorageAccountRequest, ODataQueryOptions<CloudStorageAccount>>.WithResponse<IActionResult>
    {
        /// <summary>
        /// Injected dependencies, assigned once in the constructor; the database is used both to
        /// look up the current user and to store the new account.
        /// </summary>
        private readonly ManagementServerDatabase database;
        private readonly IMapper mapper;
        private readonly IUserProvider userProvider;
        private readonly CloudStorageAccountRepository cloudStorageAccountRepository;
        private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;

        public CreateCloudStorageAccountEndpoint(ManagementServerDatabase database,
            IMapper mapper,
            IUserProvider userProvider,
            CloudStorageAccountRepository cloudStorageAccountRepository,
            HttpEndpointPermissionsValidator httpEndpointPermissionsValidator)
        {
            this.database = database;
            this.mapper = mapper;
            this.userProvider = userProvider;
            this.cloudStorageAccountRepository = cloudStorageAccountRepository;
            this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
        }

        /// <summary>
        /// Attributes set the route, required role, JSON-only input, OpenAPI examples and the
        /// documented status codes.
        /// </summary>
        [HttpPost]
        [ODataRoute("CloudStorageAccounts")]
        [ActionName("PostCloudStorageAccounts")]
        [AuthorizeAnyRole("EditCloudStorageAccounts")]
        [EnableSecureQuery]
        [OpenApiOperation("CreateCloudStorageAccount")]
        [OpenApiTags("CloudStorageAccounts")]
        [ConsumesJson]
        [OpenApiRequestExample(requestType: typeof(CreateCloudStorageAccountRequest), examplesProviderType: typeof(CreateCloudStorageAccountRequestExamples))]
        [OpenApiResponseExample(statusCode: StatusCodes.Status201Created, examplesProviderType: typeof(CreateCloudStorageAccountResponseExamples))]
        [RequiresValidModelState]
        [ProducesODataStatus201CreatedResponse(typeof(CloudStorageAccount))]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override IActionResult Handle([FromBody] CreateCloudStorageAccountRequest request, ODataQueryOptions<CloudStorageAccount> options)
        {
            // Invalid bodies stop here with a 400 validation problem before the database is
            // touched.
            if (!ModelState.IsValid)
            {
                return ValidationProblem(ModelState);
            }
            // The body is polymorphic; only the Amazon S3 compatible subtype has a creation path.
            if (request is CreateAmazonS3CompatibleCloudStorageAccountRequest)
            {
                var createCloudStorageAccountRequest = request as CreateAmazonS3CompatibleCloudStorageAccountRequest;

                // check storage server permissions
                var storageServer = cloudStorageAccountRepository.GetDefaultStorageServer("Amazon S3 Compatible Storage Server", createCloudStorageAccountRequest.StorageServerId == default);

                // The permission check runs when the client names a server other than the default,
                // e.g. id 5 with default 1; naming the default id 1, or naming none, goes to the
                // else branch.
                if (createCloudStorageAccountRequest.StorageServerId != default
                    && (storageServer == default
                        || createCloudStorageAccountRequest.StorageServerId != storageServer.StorageServerId))
                {
                    // in all cases other than using default storage server we have to check user permissions for storage server
                    httpEndpointPermissionsValidator.ValidateAmazonS3CompatilbeStorageServerPermission(createCloudStorageAccountRequest.StorageServerId.Value);
                }
                else
                {
                    // we just have to set storage server to default
                    createCloudStorageAccountRequest.StorageServerId = storageServer.StorageServerId;
                }

                // The account is owned by the signed-in user; Single throws if no user or more
                // than one user has that name.
                var userName = userProvider.GetName();
                var user = database.users.Single(x => x.UserName == userName);

                // Mapping runs after StorageServerId was filled in, so the entity carries the
                // resolved server id.
                var newCloudStorageAccount = mapper.Map<CreateAmazonS3CompatibleCloudStorageAccountRequest, ManagementServer.Database.Model.AmazonS3CompatibleCloudStorageAccount>(createCloudStorageAccountRequest);
                newCloudStorageAccount.UserId = user.UserId;

                database.AmazonS3CompatibleCloudStorageAccounts.Add(newCloudStorageAccount);

                // The response is mapped from the entity after this save, not from the request.
                database.SaveChanges();

                // Uses the entity-to-API map for the S3 subtype, with this request's OData query
                // options attached to the mapping options.
                var cloudStorageAccountResponse = mapper.Map<ManagementServer.Database.Model.AmazonS3CompatibleCloudStorageAccount, ManagementServer.Web.Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount>(newCloudStorageAccount, opts =>
                {
                    opts.WithODataQueryOptions(options);
                });

                // Returns 201 Created with the API model as the body.
                return new CreatedODataResult<CloudStorageAccount>(cloudStorageAccountResponse);
            }

            // An empty key records the error against the whole model, and the message names the
            // unsupported runtime type.
            ModelState.AddModelError(string.Empty, $"Type not supported: {request.GetType()}");
            return ValidationProblem(ModelState);
        }
    }
}
