/*
 * Returns one ObnoLor cloud storage account by key as the API model. The lookup matches the key
 * and a user name, which is the caller's own unless the caller has the edit-storage-servers role,
 * in which case the service supplies it. Mapping runs in two steps. The database row is first
 * mapped to the service-layer CloudStorageAccount, with an IncludeComputers flag set from the
 * request's $expand. That model is then mapped to the API model.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Models;
using ManagementServer.Services.BLL.Services;
using ManagementServer.Web.ApiEndpoints.CloudStorageAccounts.Details.Examples;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Common.Models.CloudStorageAccountComputers;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Exceptions;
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
using System.Linq;
using CloudStorageAccount = ManagementServer.Service.BLL.Models.CloudStorageAccount;
using CloudStorageAccountComputer = ManagementServer.Web.Common.Models.CloudStorageAccountComputers.CloudStorageAccountComputer;

namespace ManagementServer.Web.ApiEndpoints.CloudStorageAccounts.Details
{
    [ControllerName("CloudStorageAccounts")]
    public class GetObnoLorCloudStorageAccountDetailsEndpoint : ODataEndpointBaseSync.WithRequest<long, ODataQueryOptions<ObnoLorCloudStorageAccount>>.WithResponse<ObnoLorCloudStorageAccount>
    {
        private readonly ManagementServerDatabase database;
        private readonly IMapper mapper;
        private readonly IUserProvider userProvider;
        private readonly ICloudStorageAccountService cloudStorageAccountService;

        public GetObnoLorCloudStorageAccountDetailsEndpoint(ManagementServerDatabase database, IMapper mapper, IUserProvider userProvider, ICloudStorageAccountService cloudStorageAccountService)
        {
            this.database = database;
            this.mapper = mapper;
            this.userProvider = userProvider;
            this.cloudStorageAccountService = cloudStorageAccountService;
        }

        [HttpGet]
        [ODataRoute("CloudStorageAccounts({key})/CloudStorageAccount.ObnoLorCloudStorageAccount")]
        [ActionName("GetObnoLorCloudStorageAccount")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewCloudStorageAccounts)]
        [EnableSecureQuery]
        [OpenApiOperation("GetObnoLorCloudStorageAccount")]
        [OpenApiTags(nameof(CloudStorageAccounts))]
        [OpenApiResponseExample(StatusCodes.Status200OK, typeof(GetObnoLorCloudStorageAccountDetailsExampleResponse))]
        [ProducesStatus200OKResponse(typeof(ObnoLorCloudStorageAccount))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus404NotFoundResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override ObnoLorCloudStorageAccount Handle(long key, ODataQueryOptions<ObnoLorCloudStorageAccount> odataQueryOptions)
        {
            var userName = userProvider.GetName();
            // This branch uses the service's general cloud storage account lookup, not the Amazon
            // S3 compatible lookup used by the sibling endpoints.
            if (User.IsInRole(ManagementServer.Common.PermissionConstants.EditStorageServers))
            {
                userName = cloudStorageAccountService.GetUserNameForCloudStorageAccount(key);
            }

            // Unlike the Amazon S3 compatible lookup, no navigation is included. SingleOrDefault
            // yields null when no row matches the key and the user name together.
            var nbCloudStorageAccount = database.cloud_storage_accounts
                .SingleOrDefault(x => x.User.UserName == userName && x.CloudStorageAccountId == key);

            if (nbCloudStorageAccount == null)
            {
                throw new ObnoLorCloudStorageAccountNotFoundException(key);
            }

            // The flag starts as false and becomes true only when the expanded EDM types include
            // the API's CloudStorageAccountComputer type, named by the alias above. A request
            // without $expand leaves it false.
            var includeComputers = false;
            var expandedTypes = odataQueryOptions.GetAllExpandedEdmTypes();

            if (expandedTypes.Contains(typeof(CloudStorageAccountComputer)))
            {
                includeComputers = true;
            }

            // The flag travels in the mapping options' Items under the key IncludeComputers, so
            // anything in the mapping that reads it looks it up by that exact string.
            var serviceCloudStorageAccountModel = mapper.MapOptions<cloud_storage_account, CloudStorageAccount>(nbCloudStorageAccount,
                mappingOperationOptions => mappingOperationOptions.Items["IncludeComputers"] = includeComputers);

            // The second step maps from the service-layer model rather than from the row, so the
            // API model only sees what the first mapping produced.
            return mapper.Map<CloudStorageAccount, ObnoLorCloudStorageAccount>(serviceCloudStorageAccountModel);
        }
    }
}
