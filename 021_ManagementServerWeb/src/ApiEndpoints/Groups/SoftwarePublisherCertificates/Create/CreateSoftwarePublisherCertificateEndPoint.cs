/*
 * Handles a form upload that attaches a signing certificate to a group. It checks the model state,
 * checks that the group exists and that the caller may access it, and refuses a second certificate
 * for the same group. It then reads the uploaded file and encrypts the optional password. It opens
 * the certificate with the plain password to read its thumbprint, stores the bytes, name,
 * thumbprint and encrypted password as a new row, and answers 201 Created with the mapped web
 * model.
 */
using AutoMapper;
using Encryption;
using Hellang.Middleware.ProblemDetails;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Web.ApiEndpoints.Groups.SoftwarePublisherCertificates.Create.Examples;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models.SoftwarePublisherCertificates;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.Validation;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using GroupSoftwarePublisherCertificate = ManagementServer.Web.Common.Models.SoftwarePublisherCertificates.GroupSoftwarePublisherCertificate;

namespace ManagementServer.Web.ApiEndpoints.Groups.SoftwarePublisherCertificates.Create
{
    /// <summary>
    /// OData routing treats this class as part of the Groups controller, so its route is a child of
    /// Groups(key).
    /// </summary>
    [ControllerName("Groups")]
    public class CreateSoftwarePublisherCertificateEndPoint : ODataEndpointBaseAsync.WithRequest<long, CreateSoftwarePublisherCertificateRequest>.WithResponse<IActionResult>
    {
        private readonly IMapper mapper;
        private readonly ProblemDetailsFactory problemDetailsFactory;
        private readonly ManagementServerDatabase database;
        private readonly UserService userService;

        public CreateSoftwarePublisherCertificateEndPoint(ManagementServerDatabase database, IMapper mapper, ProblemDetailsFactory problemDetailsFactory, UserService userService)
        {
            this.mapper = mapper;
            this.database = database;
            this.problemDetailsFactory = problemDetailsFactory;
            this.userService = userService;
        }

        [HttpPost]
        [ODataRoute("Groups({key})/SoftwarePublisherCertificates")]
        [ActionName("PostSoftwarePublisherCertificates")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.EditGroups, ManagementServer.Common.PermissionConstants.AccessAllGroups)]
        [EnableSecureQuery]
        [OpenApiOperation("CreateSoftwarePublisherCertificate")]
        [OpenApiTags("Groups")]
        [OpenApiResponseExample(StatusCodes.Status201Created, typeof(CreateSoftwarePublisherCertificateResponseExample))]
        [RequiresValidModelState]
        [ProducesODataStatus201CreatedResponse(typeof(GroupSoftwarePublisherCertificate))]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus404NotFoundResponse()]
        [ProducesStatus409ConflictWithExistingRelationshipResponse]
        [ProducesResponse(typeof(string), StatusCodes.Status413RequestEntityTooLarge, ContentType = "text/html", Description = "Request Entity Too Large")]
        [ProducesStatus500InternalServerErrorResponse]
        public override async Task<IActionResult> HandleAsync([FromRoute] long key, [FromForm] CreateSoftwarePublisherCertificateRequest request)
        {
            // Returns 400 with the validation details before any database work, so an invalid form
            // never touches the tables.
            if (!ModelState.IsValid)
            {
                return ValidationProblem(ModelState);
            }

            // Existence is checked before access, so an unknown group id yields the not-found
            // error rather than 403.
            if (!database.groups.Any(m => m.GroupId == key))
            {
                throw new GroupIdNotFoundException(key);
            }

            if (!userService.IsGroupAccessible(key))
            {
                throw new StatusCodeException(StatusCodes.Status403Forbidden);
            }

            // A group may hold at most one certificate: any existing row for the key gives 409,
            // whatever its name or thumbprint.
            if (database.GroupSoftwarePublisherCertificates.Any(x => x.GroupId == key))
            {
                throw new ProblemDetailsException(problemDetailsFactory.CreateProblemDetails(HttpContext, StatusCodes.Status409Conflict, detail: "The certificate already exists for the group."));
            }

            // The read uses CancellationToken.None, so it runs to completion even if the client
            // disconnects.
            var certificateContents = await request.File.GetContentsAsByteArrayAsync(CancellationToken.None);

            string encryptedPassword = null;
            // Without a password the stored Password column stays null; otherwise only the
            // encrypted form is stored.
            if (request.Password != null)
            {
                encryptedPassword = EncryptionUtility.Encrypt(request.Password);
            }

            string thumbprint = null;
            // The plain password is used to open the file. If the bytes are not a readable
            // certificate or the password is wrong, the constructor throws before anything is
            // added, so the database is left unchanged.
            using (var x509 = new X509Certificate2(certificateContents, request.Password))
            {
                // The thumbprint is the certificate's SHA-1 hash as a hex string. It is read
                // inside the using block because the object is disposed afterwards.
                thumbprint = x509.Thumbprint;
            }

            // Add returns the tracked entity. Its generated id is only filled in once SaveChanges
            // has run.
            var result = database.GroupSoftwarePublisherCertificates.Add(new ManagementServer.Database.Model.GroupSoftwarePublisherCertificate()
            {
                GroupId = key,
                File = certificateContents,
                Name = request.Name,
                Thumbprint = thumbprint,
                Password = encryptedPassword
            });
            database.SaveChanges();

            // Mapping happens after the save, so the response carries the database-generated
            // certificate id.
            var createdEntity = mapper.Map<GroupSoftwarePublisherCertificate>(result);
            return Created(createdEntity);
        }
    }
}
