/*
 * Handles a PATCH of one Amazon S3 compatible storage server. It loads the row, maps it to the API
 * model, applies the request's partial update, validates the merged result, writes it back and
 * saves. The stored secret access key survives a patch that omits it or sends it empty. When the
 * body names IsDefault, the repository sets or clears the default after the save. The reply is
 * then remapped from the row and shaped by the OData query options.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Http;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Data.Entity;
using OData = Microsoft.AspNet.OData;
using FluentValidation.Results;
using ManagementServer.Database.Model;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Validation;
using ManagementServer.Web.Security;
using NSwag.Annotations;
using ManagementServer.Web.Extensions;
using System;
using ManagementServer.Web.Swagger;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Web.ApiEndpoints.StorageServers.Update.Examples;
using ManagementServer.Web.ApiEndpoints.StorageServers.Details.Examples;
using FluentValidation.AspNetCore;

namespace ManagementServer.Web.ApiEndpoints.StorageServers.Update
{
    [ControllerName("StorageServers")]
	public class UpdateAmazonS3CompatibleStorageServerEndpoint : ODataEndpointBaseSync.WithRequest<long, Microsoft.AspNet.OData.Delta<Common.Models.StorageServers.AmazonS3CompatibleStorageServer>, Microsoft.AspNet.OData.Query.ODataQueryOptions<Common.Models.StorageServers.AmazonS3CompatibleStorageServer>>.WithResponse<IActionResult>
	{
		private readonly ManagementServerDatabase database;
		private readonly AutoMapper.IMapper mapper;
		private readonly IStorageServerRepository storageServerRepository;
		private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;

        public UpdateAmazonS3CompatibleStorageServerEndpoint(
            ManagementServerDatabase database, 
            AutoMapper.IMapper mapper, 
            IStorageServerRepository storageServerRepository,
            HttpEndpointPermissionsValidator httpEndpointPermissionsValidator)
        {
            this.database = database;
            this.mapper = mapper;
            this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
            this.storageServerRepository = storageServerRepository;
        }

        /// <summary>
        /// Routes PATCH requests for the Amazon S3 compatible subtype of the StorageServers set and
        /// attaches the request and 200 response sample classes for the documentation.
        /// </summary>
        [HttpPatch]
		[Microsoft.AspNet.OData.Routing.ODataRoute("StorageServers({key})/StorageServer.AmazonS3CompatibleStorageServer")]
		[ActionName("PatchAmazonS3CompatibleStorageServer")]
		[OpenApiOperation("PatchStorageServer")]
		[OpenApiTags("StorageServers")]
        [AuthorizeAnyRole("EditStorageServers")]
		[ConsumesJson]
		[ProducesJson]
		[EnableSecureQuery]
		[RequiresValidModelState]
        [OpenApiRequestExample(typeof(Microsoft.AspNet.OData.Delta<Common.Models.StorageServers.AmazonS3CompatibleStorageServer>), typeof(UpdateAmazonS3CompatibleStorageServerRequestExamples))]
        [OpenApiResponseExample(StatusCodes.Status200OK, typeof(UpdateAmazonS3CompatibleStorageServerResponseExamples))]
        [ProducesStatus200OKResponse(typeof(Common.Models.StorageServers.AmazonS3CompatibleStorageServer))]
		[ProducesStatus204NoContentResponse]
		[ProducesStatus400BadRequestValidationProblemDetailsResponse]
		[ProducesStatus401UnathorizedResponse]
		[ProducesStatus403UserForbiddenResponse]
		[ProducesStatus404NotFoundResponse()]
		[ProducesStatus415UnsupportedMediaTypeResponse]
		[ProducesStatus500InternalServerErrorResponse]
		public override IActionResult Handle([FromRoute]long key, [FromBody]Microsoft.AspNet.OData.Delta<Common.Models.StorageServers.AmazonS3CompatibleStorageServer> request, Microsoft.AspNet.OData.Query.ODataQueryOptions<Common.Models.StorageServers.AmazonS3CompatibleStorageServer> odataQueryOptions)
		{
			if (ModelState.IsValid == false)
			{
				return ValidationProblem(ModelState);
			}

			// Loads the row together with its cloud storage accounts. SingleOrDefault yields null
			// when no row has this id and throws if more than one does.
			AmazonS3CompatibleStorageServer? amazonS3CompatibleStorageServer = database.amazon_s3_compatible_storage_servers
				.Include(x => x.AmazonS3CompatibleCloudStorageAccounts)
				.SingleOrDefault(x => x.AmazonS3CompatibleStorageServerId == key);

			if (amazonS3CompatibleStorageServer == null)
			{
				throw new AmazonS3CompatibleStorageServerNotFoundException(key);
			}
			
			// Runs after the existence check, so an unknown key raises the not-found exception
			// whatever the caller's permissions are.
			httpEndpointPermissionsValidator.ValidateAmazonS3CompatilbeStorageServerPermission(key);

			var storageServer = mapper.Map<AmazonS3CompatibleStorageServer, Common.Models.StorageServers.AmazonS3CompatibleStorageServer>(amazonS3CompatibleStorageServer);

			if (ModelState.IsValid == false)
			{
				return ValidationProblem(ModelState);
			}

			// Patch copies every property sent in the body onto the mapped model, including a sent
			// secret key, so the stored value is kept here first.
			string secretAccessKeyFromDatabase = storageServer.SecretAccessKey;
			request.Patch(storageServer);
            string? newSecretAccessKey = null;

            var changedPropertyNames = request.GetChangedPropertyNames();

			// The new key is read only if the body named it. A value that is not a string becomes
			// null through the as cast.
			if (changedPropertyNames.Contains(nameof(Common.Models.StorageServers.AmazonS3CompatibleStorageServer.SecretAccessKey))
				&& request.TryGetPropertyValue(nameof(Common.Models.StorageServers.AmazonS3CompatibleStorageServer.SecretAccessKey), out object newSecretAccessKeyPropertyValue))
			{
				newSecretAccessKey = newSecretAccessKeyPropertyValue as string;
			}

			// An omitted, null or empty key puts the stored one back. A body of
			// {"SecretAccessKey": ""} leaves the saved key unchanged, while {"SecretAccessKey":
			// "abc"} replaces it.
			if (String.IsNullOrEmpty(newSecretAccessKey))
			{
				storageServer.SecretAccessKey = secretAccessKeyFromDatabase;
			}

            // Validation runs on the merged model, so fields not sent in the request are checked
            // with their stored values. A patch need not resend the secret access key (the stored
            // one was kept above).
            var initialValidator = new Common.Models.StorageServers.AmazonS3CompatibleStorageServer.AmazonS3CompatibleStorageServerValidator(isSecretAccessKeyRequired: false);
            ValidationResult validationResult = initialValidator.Validate(storageServer);

            // On failure the errors go into ModelState, and the method returns before anything is
            // written to the database.
            if (validationResult.IsValid == false)
            {
                validationResult.AddToModelState(this.ModelState);
                return ValidationProblem(ModelState);
            }

            // Copies the merged model onto the entity loaded above, so SaveChanges writes the
            // changes to that row.
            mapper.Map(storageServer, amazonS3CompatibleStorageServer);
            database.SaveChanges();

			// Runs only when the body named IsDefault, and only after SaveChanges. True calls the
			// repository to make this server the default; false calls its unset method for this
			// server.
			if (changedPropertyNames.Contains(nameof(Common.Models.StorageServers.AmazonS3CompatibleStorageServer.IsDefault)))
			{
				if (storageServer.IsDefault)
				{
					storageServerRepository.SetAsDefault("Amazon S3 Compatible Storage Server", amazonS3CompatibleStorageServer.AmazonS3CompatibleStorageServerId);
				}
				else
				{
					storageServerRepository.UnSetAsDefaultIfSetAsDefaultStorageServer("Amazon S3 Compatible Storage Server", amazonS3CompatibleStorageServer.AmazonS3CompatibleStorageServerId);
				}
			}

            // Maps the reply from the saved entity, but AfterMap overwrites IsDefault with the
            // patched model's value, so the reply shows the value from the request.
            Common.Models.StorageServers.AmazonS3CompatibleStorageServer amazonS3CompatibleStorageServerResponse =
                mapper.Map<AmazonS3CompatibleStorageServer, Common.Models.StorageServers.AmazonS3CompatibleStorageServer>(amazonS3CompatibleStorageServer,
                    options => options
						.WithODataQueryOptions(odataQueryOptions)
						.AfterMap((source, destination) =>
						{
							destination.IsDefault = storageServer.IsDefault;
						}));

			// Wraps the single result so the OData query options can apply to it, then takes the
			// one element. Updated lets the OData result answer 204, or 200 with the body, as the
			// Prefer header asks.
			return Updated(odataQueryOptions.ApplyTo(new[] { amazonS3CompatibleStorageServerResponse }.AsQueryable()).Single());
		}
    }
}
