/*
 * Creates a storage server from a POST body whose runtime subtype picks the branch: an Amazon S3
 * compatible server or an ObnoLor server. The S3 branch rejects duplicate names, inserts the
 * entity, links it to the current user when that user's role lacks access to all storage servers,
 * saves, and marks it default only if asked. The ObnoLor branch inserts and saves, then lets the
 * repository make it default only when no default exists yet. In both branches SaveChanges runs
 * before the repository default call so that call receives the stored server's id; any other
 * request subtype gets a 400.
 */
using System;
using System.Data.Entity;
using AutoMapper;
using JetBrains.Annotations;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.ApiEndpoints.StorageServers.Create.Examples;
using AmazonS3CompatibleStorageServerModel = ManagementServer.Web.Common.Models.StorageServers.AmazonS3CompatibleStorageServer;
using CreateAmazonS3CompatibleStorageServerRequestModel = ManagementServer.Web.Common.Models.StorageServers.CreateAmazonS3CompatibleStorageServerRequest;
using CreateObnoLorStorageServerRequestModel = ManagementServer.Web.Common.Models.StorageServers.CreateObnoLorStorageServerRequest;
using CreateStorageServerRequestModel = ManagementServer.Web.Common.Models.StorageServers.CreateStorageServerRequest;
using ObnoLorStorageServerModel = ManagementServer.Web.Common.Models.StorageServers.ObnoLorStorageServer;
using StorageServerModel = ManagementServer.Web.Common.Models.StorageServers.StorageServer;

using ManagementServer.Web.Common.Constants;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.OData;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Swagger;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Results;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Validation;
using System.Linq;

namespace ManagementServer.Web.ApiEndpoints.StorageServers.Create
{
    /// <summary>
    /// Synchronous OData endpoint that takes the request body plus query options and returns an
    /// action result; its only state is the four injected services.
    /// </summary>
    [ControllerName(ApiEndpointControllerNameConstants.StorageServers)]
    [PublicAPI]
    public class CreateStorageServerEndpoint
        : ODataEndpointBaseSync.WithRequest<CreateStorageServerRequestModel, ODataQueryOptions<StorageServerModel>>
        .WithResponse<IActionResult>
    {
        /// <summary>
        /// Supplies the user name used to find the current user's row in the S3 branch.
        /// </summary>
        private readonly IUserProvider userProvider;
        /// <summary>
        /// Shared change-tracking context: Add and the user link only stage changes, and
        /// SaveChanges writes them together.
        /// </summary>
        private readonly ManagementServerDatabase database;
        private readonly IMapper mapper;
        private readonly IStorageServerRepository storageServerRepository;

        public CreateStorageServerEndpoint(
            ManagementServerDatabase database,
            IMapper mapper,
            IUserProvider userProvider,
            IStorageServerRepository storageServerRepository)
        {
            this.userProvider = userProvider;
            this.database = database;
            this.mapper = mapper;
            this.storageServerRepository = storageServerRepository;
        }

        /// <summary>
        /// Adds a new storage server.
        /// </summary>
        [HttpPost]
        [ODataRoute("StorageServers")]
        [ActionName("PostStorageServers")]
        [AuthorizeAnyRole(
            ManagementServer.Common.PermissionConstants.EditStorageServers)]
        [RequiresValidModelState]
        [EnableSecureQuery]
        [OpenApiOperation("AddStorageServer")]
        [OpenApiTags(RouteTags.StorageServers)]

        [ConsumesJson]
        [OpenApiRequestExample(typeof(CreateStorageServerRequestModel),  typeof(CreateStorageServerRequestExample) )]
        [OpenApiResponseExample(StatusCodes.Status201Created, typeof(CreateStorageServerResponseExample))]

        [ProducesODataStatus201CreatedResponse(typeof(StorageServerModel))]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override IActionResult Handle(
            [FromBody] CreateStorageServerRequestModel request,
            ODataQueryOptions<StorageServerModel> queryOptions)
        {
            // Stops with a 400 that lists the model-state errors before any query or insert
            // happens.
            if (!ModelState.IsValid)
            {
                return ValidationProblem(ModelState);
            }

            if (request is CreateAmazonS3CompatibleStorageServerRequestModel amazonS3CompatibleStorageServerRequest)
            {
                // Uniqueness is checked only among S3 compatible servers, by an equality test on
                // Name; the ObnoLor branch runs no such check.
                bool exists =
                    database.amazon_s3_compatible_storage_servers.Any(x => x.Name == amazonS3CompatibleStorageServerRequest.Name);

                if (exists is true)
                {
                    // Returns before anything is staged, so a duplicate name leaves the database
                    // unchanged.
                    return ValidationProblem($"An Amazon S3 compatible storage server with name '{amazonS3CompatibleStorageServerRequest.Name}' already exists.");
                }

                var storageServer = mapper.Map<
                        CreateAmazonS3CompatibleStorageServerRequestModel,
                        AmazonS3CompatibleStorageServer>(amazonS3CompatibleStorageServerRequest);

                // Only stages the insert; nothing is written until SaveChanges below.
                database.amazon_s3_compatible_storage_servers.Add(storageServer);

                string userName = userProvider.GetName();

                // Single throws if no row, or more than one row, has this user name; Include loads
                // the role so its AccessAllStorageServers flag can be read.
                user currentUser =
                    database.users
                    .Include(x => x.role)
                    .Single(x => x.UserName == userName);

                // A role with access to all storage servers gets no explicit link; any other role
                // links the new server to the user, saved in the same SaveChanges as the insert.
                if (currentUser.role.AccessAllStorageServers == false)
                {
                    currentUser.AmazonS3CompatibleStorageServers.Add(storageServer);
                }

                database.SaveChanges();

                // Only an explicit true triggers the default change; false or an unset value skips
                // it.
                if (amazonS3CompatibleStorageServerRequest.IsDefault == true)
                {
                    storageServerRepository.SetAsDefault("Amazon S3 Compatible Storage Server", storageServer.AmazonS3CompatibleStorageServerId);
                }

                // AfterMap copies the request's IsDefault into the response, so the reply echoes
                // what was asked rather than reading the default back from the repository.
                Common.Models.StorageServers.AmazonS3CompatibleStorageServer mappedServer =
                    mapper.Map<AmazonS3CompatibleStorageServer, AmazonS3CompatibleStorageServerModel>(storageServer, options => options
                    .WithODataQueryOptions(queryOptions)
                    .AfterMap((source, destination) => destination.IsDefault = amazonS3CompatibleStorageServerRequest.IsDefault));

                // Replies 201 Created with the mapped S3 compatible server as the body.
                return new CreatedODataResult<AmazonS3CompatibleStorageServerModel>(mappedServer);
            }

            if (request is CreateObnoLorStorageServerRequestModel obnoLorStorageServerRequest)
            {
                // Maps the request into the general storage_server entity, not into an S3 specific
                // one.
                var obnoLorStorageServer = mapper.Map<CreateObnoLorStorageServerRequestModel, storage_server>(request as CreateObnoLorStorageServerRequestModel);

                database.storage_servers.Add(obnoLorStorageServer);

                // Saving first means the model mapped on the next line carries the stored
                // StorageServerId used for the default check.
                database.SaveChanges();

                var mappedStorageServer = mapper.Map<storage_server, ObnoLorStorageServerModel>(obnoLorStorageServer);

                // A new ObnoLor server becomes default only when no default exists yet, whatever
                // the request said; the returned flag reflects that.
                bool isDefault = storageServerRepository.SetAsDefaultIfDefaultIsNotSet(mappedStorageServer.StorageServerId, "ObnoLor Storage Server");

                // Only raises the flag; when a default already exists the value produced by
                // mapping is kept.
                if (isDefault)
                {
                    mappedStorageServer.IsDefault = true;
                }

                return new CreatedODataResult<ObnoLorStorageServerModel>(mappedStorageServer);
            }

            // Any other subtype ends here: its runtime type name becomes a model-level error under
            // the empty key and is returned as a 400.
            ModelState.AddModelError(string.Empty, $"Type not supported: {request.GetType()}");
            return ValidationProblem(ModelState);
        }
    }
}
