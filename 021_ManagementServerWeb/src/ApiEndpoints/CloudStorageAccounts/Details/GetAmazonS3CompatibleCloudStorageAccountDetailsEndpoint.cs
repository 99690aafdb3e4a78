/*
 * Returns one Amazon S3 compatible cloud storage account by key as the API model. The lookup is
 * limited by the caller's own user name unless the caller has the edit-storage-servers role, in
 * which case the service supplies the user name for that key. The database entity is loaded
 * together with its storage server. It is then mapped to the API model, with the request's OData
 * query options passed into the mapping.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Services.BLL.Services;
using ManagementServer.Web.ApiEndpoints.CloudStorageAccounts.Details.Examples;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Swagger;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using System.Data.Entity;
using System.Linq;
using AmazonS3CompatibleCloudStorageAccount = ManagementServer.Web.Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount;

namespace ManagementServer.Web.ApiEndpoints.CloudStorageAccounts.Details
{
    [ControllerName("CloudStorageAccounts")]
    public class GetAmazonS3CompatibleCloudStorageAccountDetailsEndpoint : ODataEndpointBaseSync.WithRequest<long, ODataQueryOptions<AmazonS3CompatibleCloudStorageAccount>>.WithResponse<AmazonS3CompatibleCloudStorageAccount>
    {
        private readonly ManagementServerDatabase database;
        private readonly IMapper mapper;
        private readonly IUserProvider userProvider;
        private readonly ICloudStorageAccountService cloudStorageAccountService;

        public GetAmazonS3CompatibleCloudStorageAccountDetailsEndpoint(ManagementServerDatabase database, IMapper mapper, IUserProvider userProvider, ICloudStorageAccountService cloudStorageAccountService)
        {
            this.database = database;
            this.mapper = mapper;
            this.userProvider = userProvider;
            this.cloudStorageAccountService = cloudStorageAccountService;
        }

        [HttpGet]
        [ODataRoute("CloudStorageAccounts({key})/CloudStorageAccount.AmazonS3CompatibleCloudStorageAccount")]
        [ActionName("GetAmazonS3CompatibleCloudStorageAccount")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewCloudStorageAccounts)]
        [EnableSecureQuery]
        [OpenApiOperation("GetAmazonS3CompatibleCloudStorageAccount")]
        [OpenApiTags(nameof(CloudStorageAccounts))]
        [OpenApiResponseExample(StatusCodes.Status200OK, typeof(GetAmazonS3CompatibleCloudStorageAccountDetailsExampleResponse))]
        [ProducesStatus200OKResponse(typeof(AmazonS3CompatibleCloudStorageAccount))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus404NotFoundResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override AmazonS3CompatibleCloudStorageAccount Handle(long key, ODataQueryOptions<AmazonS3CompatibleCloudStorageAccount> options)
        {
            var currentUserName = userProvider.GetName();
            // With EditStorageServers, the query below matches on the name the service returns for
            // this key instead of the caller's name. For other callers, an account owned by
            // someone else matches nothing.
            if (User.IsInRole(ManagementServer.Common.PermissionConstants.EditStorageServers))
            {
                currentUserName = cloudStorageAccountService.GetUserNameForAmazonS3CompatibleCloudStorageAccount(key);
            }

            // Include loads the storage server navigation in the same query. SingleOrDefault
            // returns null when nothing matches and throws if more than one row matches both
            // conditions.
            var amazonS3CompatibleCloudStorageAccount = database.AmazonS3CompatibleCloudStorageAccounts
                .Include(x => x.AmazonS3CompatibleStorageServer)
                .SingleOrDefault(x => x.User.UserName == currentUserName && x.AmazonS3CompatibleCloudStorageAccountId == key);

            // A missing key and another user's account both end up here and raise the same
            // not-found exception.
            if (amazonS3CompatibleCloudStorageAccount == null)
            {
                throw new AmazonS3CompatibleCloudStorageAccountNotFoundException(key);
            }

            // The source type is the database entity, and the destination is the API model named
            // by the using alias. WithODataQueryOptions hands the request's query options to the
            // mapping.
            return mapper.Map<Database.Model.AmazonS3CompatibleCloudStorageAccount, AmazonS3CompatibleCloudStorageAccount>(amazonS3CompatibleCloudStorageAccount, opts => opts.WithODataQueryOptions(options));
        }
    }
}
