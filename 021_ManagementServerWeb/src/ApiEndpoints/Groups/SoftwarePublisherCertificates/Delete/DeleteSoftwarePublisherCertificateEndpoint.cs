/*
 * Deletes one certificate from a group. An unknown group gives the group-not-found error and an
 * inaccessible group gives 403. The certificate is then looked up by both the group id and its own
 * id, removed, and saved, and the endpoint answers 204 No Content.
 */
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using System.Linq;
using ProblemDetailsException = Hellang.Middleware.ProblemDetails.ProblemDetailsException;
using NSwag.Annotations;

namespace ManagementServer.Web.ApiEndpoints.Groups.SoftwarePublisherCertificates.Delete
{
    [ControllerName("Groups")]
    public class DeleteSoftwarePublisherCertificateEndPoint : ODataEndpointBaseSync.WithRequest<long, long>.WithResponse<IActionResult>
    {
        private readonly ManagementServerDatabase database;
        private readonly ProblemDetailsFactory problemDetailsFactory;
        private readonly UserService userService;

        public DeleteSoftwarePublisherCertificateEndPoint(ManagementServerDatabase database, ProblemDetailsFactory problemDetailsFactory, UserService userService)
        {
            this.database = database;
            this.problemDetailsFactory = problemDetailsFactory;
            this.userService = userService;
        }

        [HttpDelete]
        [ODataRoute("Groups({key1})/SoftwarePublisherCertificates({key2})")]
        [ActionName("DeleteSoftwarePublisherCertificate")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.EditGroups)]
        [EnableSecureQuery]
        [OpenApiOperation("DeleteGroupSoftwarePublisherCertificate")]
        [OpenApiTags("Groups")]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus404NotFoundResponse()]
        [ProducesStatus500InternalServerErrorResponse]
        public override IActionResult Handle([FromODataUri] long key1, [FromODataUri] long key2)
        {
            // Checking existence first makes an unknown group produce not-found before the access
            // rule is consulted.
            if (!database.groups.Any(m => m.GroupId == key1))
            {
                throw new GroupIdNotFoundException(key1);
            }

            if (!userService.IsGroupAccessible(key1))
            {
                throw new StatusCodeException(StatusCodes.Status403Forbidden);
            }

            // Matching on both keys means a certificate id that belongs to a different group is
            // reported as not found rather than deleted. For example,
            // Groups(1)/SoftwarePublisherCertificates(9) fails when certificate 9 belongs to group
            // 2.
            var certificate = database.GroupSoftwarePublisherCertificates.SingleOrDefault(x => x.GroupId == key1 && x.GroupSoftwarePublisherCertificateId == key2)
                              ?? throw new ProblemDetailsException(problemDetailsFactory.CreateProblemDetails(HttpContext, StatusCodes.Status404NotFound, detail: "The software publisher certificate was not found."));

            // Remove only marks the row; nothing is deleted until SaveChanges runs on the next
            // line.
            database.GroupSoftwarePublisherCertificates.Remove(certificate);
            database.SaveChanges();
            return NoContent();
        }
    }
}
