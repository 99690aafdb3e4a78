using System;
using System.IO;
using System.Threading.Tasks;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models.BackupClientSetupInstallers;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Repositories;
using ManagementServer.Web.Security;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.Validation;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Results;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using AutoMapper;
using NSwag.Annotations;
using BackupClientSetupInstallerModel = ManagementServer.Database.Model.BackupClientSetupInstaller;

namespace ManagementServer.Web.ApiEndpoints.BackupClientSetupInstallers.Create
{
    /// <summary>
    /// Endpoint for creating a backup client setup installer.
    /// </summary>
    [ControllerName("BackupClientSetupInstallers")]
    public class CreateBackupClientSetupInstallerEndpoint : ODataEndpointBaseAsync.WithRequest<CreateBackupClientSetupInstallerRequest, ODataQueryOptions<BackupClientSetupInstaller>>.WithResponse<IActionResult>
    {
        private readonly BackupClientSetupInstallersRepository repository;
        private readonly IMapper mapper;

        /// <summary>
        /// Constructs an instance of an endpoint.
        /// </summary>
        public CreateBackupClientSetupInstallerEndpoint(BackupClientSetupInstallersRepository repository,
            IMapper mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        /// <summary>
        /// Creates a new backup client setup installer.
        /// </summary>
        /// <returns>The <see cref="BackupClientSetupInstaller"/>.</returns>
        /// <param name="request">The <see cref="CreateBackupClientSetupInstallerRequest"/>.</param>
        /// <param name="options">The OData query options.</param>
        [HttpPost]
        [ODataRoute("BackupClientSetupInstallers")]
        [ActionName("PostBackupClientSetupInstallers")] //This is needed as a scaffolded OData OpenAPI document would have named this endpoint in Swagger as PostBackupClientSetupInstaller, which is also what this action would be called but we want the plural name. If renamed to CreateBackupClientSetupInstallers, the BackupClientSetupInstallersController would conflict with the ManagementServer generated one.
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.EditGroups, Policy = "admin")]
        [EnableSecureQuery]
        [OpenApiOperation("CreateBackupClientSetupInstaller")]
        [OpenApiTags("BackupClientSetupInstallers")]
        [OpenApiResponseExample(StatusCodes.Status201Created, typeof(Examples.CreateBackupClientSetupInstallerResponseExample))]
        [OpenApiResponseExample(413, typeof(Iis413RequestEntityTooLargeResponseExample))]
        [RequiresValidModelState]
        [RequestSizeLimit(1073741824L)]
        [RequestFormLimits(MultipartBodyLengthLimit = 1073741824L)]
        [ProducesODataStatus201CreatedResponse(typeof(BackupClientSetupInstaller))]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesResponse(typeof(string), 413, ContentType = "text/html", Description = "Request Entity Too Large")]
        [ProducesStatus500InternalServerErrorResponse]
        public override async Task<IActionResult> HandleAsync([FromForm] CreateBackupClientSetupInstallerRequest request, ODataQueryOptions<BackupClientSetupInstaller> options)
        {
            try
            {
                // Binding failures such as a missing or oversized form file surface here as a
                // validation problem response before anything is written to the repository.
                if (ModelState.IsValid == false)
                {
                    return ValidationProblem(ModelState);
                }
                // The upload is stored first and the stored record, not the request, is mapped, so
                // the response reflects the identifier and name the repository assigned.
                var result = await repository.AddFileAsync(request.File);
                var backupClientSetupInstallerResource = mapper.Map<BackupClientSetupInstallerModel, BackupClientSetupInstaller>(result);
                // A created OData result is returned so the client receives the new entity with a
                // 201 status, matching the documented response.
                return new CreatedODataResult<BackupClientSetupInstaller>(backupClientSetupInstallerResource);
            }
            finally
            {
                // The upload may be up to 1073741824 bytes (1 GiB, matching the request and
                // multipart limits above); forcing a collection afterwards, even on failure, frees
                // the buffered form data without waiting.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }
    }

    /// <summary>
    /// Sample response for a request entity that is too large.
    /// </summary>
    public class Iis413RequestEntityTooLargeResponseExample : IOpenApiExampleProvider<string>
    {
        /// <summary>
        /// Get example contentType.
        /// </summary>
        public string GetContentType()
        {
            // The 413 page for an oversized request is produced by the host rather than this
            // endpoint, so the example is HTML text, not problem JSON.
            return "text/html";
        }

        /// <summary>
        /// Return an example response text.
        /// </summary>
        public string GetExample()
        {
            return "The page was not displayed because the request entity is too large.";
        }
    }
}
