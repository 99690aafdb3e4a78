/*
 * Checks endpoint-level permissions by asking UserService whether the current user may reach a
 * given agent, S3-compatible storage server, or storage server group. On a negative answer it
 * throws, and callers rely on that exception to stop the action. The agent check throws the domain
 * UnauthorizedGroupAccessException. The two storage checks throw a ProblemDetailsException that
 * holds a 403 problem built for the current request. The ProblemDetails middleware writes that
 * problem as the response.
 */
using Hellang.Middleware.ProblemDetails;
using ManagementServer.Services.BLL.Exceptions;
using ManagementServer.Web.Services;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.Security
{
    public class HttpEndpointPermissionsValidator
    {
        private readonly UserService userService;
        private readonly ProblemDetailsFactory problemDetailsFactory;
        private readonly IHttpContextAccessor httpContextAccessor;
        public HttpEndpointPermissionsValidator(UserService userService, ProblemDetailsFactory problemDetailsFactory, IHttpContextAccessor httpContextAccessor)
        {
            this.userService = userService;
            this.problemDetailsFactory = problemDetailsFactory;
            this.httpContextAccessor = httpContextAccessor;
        }

        /// <summary>
        /// A failed check throws; a passed check returns nothing.
        /// </summary>
        public void ValidateAgentPermission(long agentId)
        {
            var success = userService.IsAgentAccessible(agentId);
            if(!success)
            {
                throw new UnauthorizedGroupAccessException();
            }
        }

        public void ValidateAmazonS3CompatilbeStorageServerPermission(long storageServerId)
        {
            if(!userService.IsAmazonS3CompatilbeStorageServerAccessible(storageServerId))
            {
                // The problem is built from the accessor's HttpContext, so this call needs an
                // active request.
                throw new ProblemDetailsException(
                    problemDetailsFactory.CreateProblemDetails(
                        httpContextAccessor.HttpContext,
                        statusCode: 403,
                        detail: "The user does not have permissions to access the storage server."
                    )
                );
            }
        }

        public void ValidateStorageServerGroupPermission(long storageServerId, long storageServerGroupId)
        {
            if (!userService.IsStorageServerGroupAccessible(storageServerId, storageServerGroupId))
            {
                // Both ids go to UserService together. On failure the response has the same 403
                // form as the storage server check, and only the detail text differs.
                throw new ProblemDetailsException(
                    problemDetailsFactory.CreateProblemDetails(
                        httpContextAccessor.HttpContext,
                        statusCode: 403,
                        detail: "The user does not have permissions to access the storage server group."
                    )
                );
            }
        }
    }
}
