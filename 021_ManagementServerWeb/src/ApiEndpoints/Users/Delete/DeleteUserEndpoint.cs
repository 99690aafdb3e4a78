/*
 * Deletes a user by key through an OData DELETE on Users(key), optionally first removing the
 * user's group on the storage server. The remote deletion runs before the user row is removed, so
 * if it throws, the user stays in the database.
 */
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;

namespace ManagementServer.Web.ApiEndpoints.Users.Delete
{
    [ControllerName("Users")]
    public class DeleteUserEndpoint : ODataEndpointBaseSync.WithRequest<long, bool?>.WithResponse<IActionResult>
    {
        private readonly ManagementServerDatabase database;
        private readonly IStorageServerRepository storageServerRepository;

        public DeleteUserEndpoint(ManagementServerDatabase database, IStorageServerRepository storageServerRepository)
        {
            this.database = database;
            this.storageServerRepository = storageServerRepository;
        }

        [HttpDelete]
        [ODataRoute("Users({key})")]
        [ActionName("DeleteUser")]
        [AuthorizeAnyRole("EditUsers")]
        [OpenApiOperation("DeleteUser")]
        [OpenApiTags("Users")]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus404NotFoundResponse("The user was not found.")]
        [ProducesStatus500InternalServerErrorResponse]
        public override IActionResult Handle([FromRoute] long key, [FromQuery] bool? deleteStorageServerGroup)
        {
            // Find looks the key up by primary key; a missing user throws UserNotFoundException,
            // which the endpoint documents as its 404.
            var user = database.users.Find(key) ?? throw new UserNotFoundException(key);

            // Null and false both skip the storage-server step.
            if (deleteStorageServerGroup == true)
            {
                var storageServer = storageServerRepository.GetStorageServer();
                // With no storage server configured, the user is still deleted.
                if (storageServer != null)
                {
                    var backupServerClient = new BackupServerClient.BackupServerClient(storageServer.Url, storageServer.ApiKey);
                    var storageServerGroup = backupServerClient.GetGroup(user.StorageServerGroup);
                    // A user whose StorageServerGroup is not found on the server is deleted
                    // without error.
                    if (storageServerGroup != null)
                    {
                        backupServerClient.DeleteObject(storageServerGroup);
                        backupServerClient.SaveChanges();
                    }
                }
            }

            database.users.Remove(user);
            database.SaveChanges();

            return NoContent();
        }
    }
}
