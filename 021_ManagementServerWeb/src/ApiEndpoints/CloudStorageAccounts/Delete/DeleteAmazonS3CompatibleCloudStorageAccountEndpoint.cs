/*
 * Deletes an Amazon S3 compatible cloud storage account by key and, on request, also removes its
 * folder on the storage server. The account is looked up under an effective user name. This is the
 * caller's own name unless the caller has the edit-storage-servers role, in which case the service
 * supplies the name for that key. A missing account raises a not-found exception. The remote
 * folder is deleted before the record, so a failed folder deletion leaves the account in place.
 */
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Services.BLL.Services;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.AmazonS3;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using System.Data.Entity;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace ManagementServer.Web.ApiEndpoints.CloudStorageAccounts.Delete
{
    [ControllerName("CloudStorageAccounts")]
    public class DeleteAmazonS3CompatibleCloudStorageAccountEndpoint : ODataEndpointBaseAsync.WithRequest<long, bool?>.WithResponse<IActionResult>
    {        
        private readonly ManagementServerDatabase database;
        private readonly IUserProvider userProvider;
        private readonly ICloudStorageAccountService cloudStorageAccountService;
        private readonly IAmazonS3ClientServiceFactory amazonS3ClientServiceFactory;

        public DeleteAmazonS3CompatibleCloudStorageAccountEndpoint(ManagementServerDatabase database, IUserProvider userProvider, ICloudStorageAccountService cloudStorageAccountService, IAmazonS3ClientServiceFactory amazonS3ClientServiceFactory)
        {
            this.database = database;
            this.userProvider = userProvider;
            this.cloudStorageAccountService = cloudStorageAccountService;
            this.amazonS3ClientServiceFactory = amazonS3ClientServiceFactory;
        }

        [HttpDelete]
        [ODataRoute("CloudStorageAccounts({key})/CloudStorageAccount.AmazonS3CompatibleCloudStorageAccount")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.EditCloudStorageAccounts)]
        [ActionName("DeleteAmazonS3CompatibleCloudStorageAccount")]
        [OpenApiOperation("DeleteAmazonS3CompatibleCloudStorageAccount")]
        [OpenApiTags(nameof(CloudStorageAccounts))]
        [ProducesJson]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus404NotFoundResponse]
        [ProducesStatus415UnsupportedMediaTypeResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override async Task<IActionResult> HandleAsync([FromRoute] long key, [FromQuery] bool? deleteBackupDirectory)
        {
            var currentUserName = userProvider.GetName();
            // Holders of EditStorageServers are not limited to their own name: the user name in
            // the query below is replaced with the one the service returns for this key.
            if (User.IsInRole(ManagementServer.Common.PermissionConstants.EditStorageServers))
            {
                currentUserName = cloudStorageAccountService.GetUserNameForAmazonS3CompatibleCloudStorageAccount(key);
            }

            // Include loads the storage server in the same query because the S3 client below is
            // created from it. SingleOrDefault returns null when no row matches both the user name
            // and the id, and throws if more than one does.
            var amazonS3CompatibleCloudStorageAccount = database.AmazonS3CompatibleCloudStorageAccounts
                .Include(x => x.AmazonS3CompatibleStorageServer)
                .SingleOrDefault(x => x.User.UserName == currentUserName && x.AmazonS3CompatibleCloudStorageAccountId == key);

            if (amazonS3CompatibleCloudStorageAccount == null)
            {
                throw new AmazonS3CompatibleCloudStorageAccountNotFoundException(key);
            }

            // The flag is nullable, so an absent query parameter and false both skip the folder
            // deletion; only an explicit true runs it.
            if (deleteBackupDirectory == true)
            {
                var amazonS3ClientService = amazonS3ClientServiceFactory
                    .Create(amazonS3CompatibleCloudStorageAccount.AmazonS3CompatibleStorageServer);
                
                try
                {
                    await amazonS3ClientService.DeleteFolderAsync(amazonS3CompatibleCloudStorageAccount.Folder);
                }
                catch (HttpRequestException ex) when (ex.InnerException is SocketException {SocketErrorCode: SocketError.ConnectionRefused})
                {
                    // Only a refused connection is turned into the storage server timeout
                    // exception. Any other HttpRequestException propagates unchanged. In both
                    // cases the method stops before the account is deleted.
                    throw new AmazonS3CompatibleStorageServerTimeoutException();                    
                }
            }

            cloudStorageAccountService.DeleteCloudStorageAccount(amazonS3CompatibleCloudStorageAccount);

            return NoContent();
        }
    }
}
