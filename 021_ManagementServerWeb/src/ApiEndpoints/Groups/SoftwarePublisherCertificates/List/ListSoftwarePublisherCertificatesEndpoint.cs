/*
 * Answers GET on a group's certificates collection. It applies the same existence-then-access
 * checks as the other certificate endpoints, then returns a query that filters certificates by
 * group id and projects them to the web model through AutoMapper. The query is handed to Ok
 * unexecuted, so it runs later, when the response is written.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Web.ApiEndpoints.Groups.SoftwarePublisherCertificates.List.Examples;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models.SoftwarePublisherCertificates;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using ManagementServer.Web.Swagger;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using System.Collections.Generic;
using System.Linq;
using GroupSoftwarePublisherCertificate = ManagementServer.Web.Common.Models.SoftwarePublisherCertificates.GroupSoftwarePublisherCertificate;

namespace ManagementServer.Web.ApiEndpoints.Groups.SoftwarePublisherCertificates.List
{
    [ControllerName("Groups")]
    public class ListSoftwarePublisherCertificatesEndpoint : ODataEndpointBaseSync.WithRequest<long>.WithResponse<ActionResult<IEnumerable<GroupSoftwarePublisherCertificate>>>
    {
        private readonly IMapper mapper;
        private readonly ManagementServerDatabase database;
        private readonly UserService userService;

        public ListSoftwarePublisherCertificatesEndpoint(IMapper mapper, ManagementServerDatabase database, UserService userService)
        {
            this.mapper = mapper;
            this.database = database;
            this.userService = userService;
        }

        [HttpGet]
        [ODataRoute("Groups({key})/SoftwarePublisherCertificates")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewAgentsAndGroups, ManagementServer.Common.PermissionConstants.EditGroups, ManagementServer.Common.PermissionConstants.AccessAllGroups)]
        [EnableSecureQuery]
        [ActionName("GetSoftwarePublisherCertificates")]
        [OpenApiOperation("GetSoftwarePublisherCertificates")]
        [OpenApiTags("Groups")]
        [OpenApiResponseExample(StatusCodes.Status200OK, typeof(ListSoftwarePublisherCertificatesResponseExample))]
        [ProducesStatus200OKResponse(typeof(ODataValue<IEnumerable<GroupSoftwarePublisherCertificate>>))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus404NotFoundResponse("The group was not found.")]
        [ProducesStatus500InternalServerErrorResponse]
        public override ActionResult<IEnumerable<GroupSoftwarePublisherCertificate>> Handle([FromODataUri] long key)
        {
            // An unknown group gives the group-not-found error even though the certificate query
            // alone would just return an empty list.
            if (!database.groups.Any(m => m.GroupId == key))
            {
                throw new GroupIdNotFoundException(key);
            }

            // Access is checked only after existence, so callers can distinguish a missing group
            // from a forbidden one.
            if (!userService.IsGroupAccessible(key))
            {
                throw new StatusCodeException(StatusCodes.Status403Forbidden);
            }

            // ProjectTo turns the mapping into part of the database query, so columns are selected
            // directly instead of loading whole entities and mapping them in memory.
            var result = database.GroupSoftwarePublisherCertificates
                .Where(x => x.GroupId == key)
                .ProjectTo<GroupSoftwarePublisherCertificate>(mapper.ConfigurationProvider);

            // A group with no certificates still returns 200 with an empty collection.
            return Ok(result);
        }
    }
}
