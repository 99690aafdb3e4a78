/*
 * Serves the OData GET on CloudStorageAccounts by choosing which accounts the caller may see,
 * loading them from two sources and handing them to a service that builds the response. General
 * cloud_storage_account rows come through ICloudStorageAccountService, while Amazon S3 compatible
 * accounts are queried straight from the database. Holders of the EditStorageServers role get
 * every account, and other callers get only those tied to their user name. Both queries load each
 * account's storage server and run before the mapper and the OData query options go to
 * IRecalculateUsedSpaceService with them.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Services.BLL.Services;
using ManagementServer.Web.ApiEndpoints.CloudStorageAccounts.List.Examples;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Infrastructure.CloudStorageAccounts;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Swagger;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using AmazonS3CompatibleCloudStorageAccount = ManagementServer.Database.Model.AmazonS3CompatibleCloudStorageAccount;

namespace ManagementServer.Web.ApiEndpoints.CloudStorageAccounts.List
{
    /// <summary>
    /// ControllerName places this single-action class under the CloudStorageAccounts controller
    /// name used in routing.
    /// </summary>
    [ControllerName("CloudStorageAccounts")]
    public class ListCloudStorageAccountsEndpoint : ODataEndpointBaseSync.WithRequest<ODataQueryOptions<CloudStorageAccount>>.WithResponse<ActionResult<IEnumerable<ICloudStorageAccount>>>
    {
        /// <summary>
        /// Source of the Amazon S3 compatible accounts; the other accounts come from
        /// cloudStorageAccountService.
        /// </summary>
        private readonly ManagementServerDatabase database;

        private readonly IMapper mapper;

        private readonly IUserProvider userProvider;

        private readonly ICloudStorageAccountService cloudStorageAccountService;

        /// <summary>
        /// Builds the returned collection from both loaded lists, the mapper and the query options.
        /// </summary>
        private readonly IRecalculateUsedSpaceService recalculateUsedSpaceService;

        public ListCloudStorageAccountsEndpoint(ManagementServerDatabase database, IMapper mapper, IUserProvider userProvider, ICloudStorageAccountService cloudStorageAccountService, IRecalculateUsedSpaceService recalculateUsedSpaceService)
        {
            this.database = database;
            this.mapper = mapper;
            this.userProvider = userProvider;
            this.cloudStorageAccountService = cloudStorageAccountService;
            this.recalculateUsedSpaceService = recalculateUsedSpaceService;
        }

        /// <summary>
        /// Returns all cloud storage accounts. This method requires the user to have the 'View Cloud Storage Accounts' permission.
        /// </summary>

        [HttpGet]
        [ODataRoute("CloudStorageAccounts")]
        [ActionName("Get")]
        [AuthorizeAnyRole("ViewCloudStorageAccounts")]
        [OpenApiOperation("GetCloudStorageAccounts")]
        [OpenApiTags("CloudStorageAccounts")]
        [OpenApiResponseExample(200, typeof(ListCloudStorageAccountsResponseExamples))]
        [ProducesStatus200OKResponse(typeof(ODataValue<IEnumerable<CloudStorageAccount>>))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus500InternalServerErrorResponse]
        [EnableSecureQuery]
        public override ActionResult<IEnumerable<ICloudStorageAccount>> Handle(ODataQueryOptions<CloudStorageAccount> queryOptions)
        {
            // Read before the role check, though only the else branch uses it as a filter.
            string userName = this.userProvider.GetName();

            IQueryable<cloud_storage_account> nonTypedCloudStorageAccounts;
            IQueryable<AmazonS3CompatibleCloudStorageAccount> typedCloudStorageAccounts;
            // manager sees all cloud storage accounts
            if (User.IsInRole("EditStorageServers"))
            {
                nonTypedCloudStorageAccounts = this.cloudStorageAccountService.GetAllCloudStorageAccounts();
                // Set<T> applies no filter, so every Amazon S3 compatible account is included.
                typedCloudStorageAccounts = this.database.Set<AmazonS3CompatibleCloudStorageAccount>();
            }
            // user sees only own cloud storage accounts
            else
            {
                nonTypedCloudStorageAccounts = this.cloudStorageAccountService.GetCloudStorageAccounts(userName);
                // Filters through the User navigation property, comparing its UserName with the
                // name from userProvider; the Where becomes part of the database query rather than
                // running in memory.
                typedCloudStorageAccounts = this.database.AmazonS3CompatibleCloudStorageAccounts.Where(x => x.User.UserName == userName);
            }

            // Include loads each account's storage server in the same query, and ToList runs both
            // queries here; queryOptions is not applied to these database queries but passed on to
            // the service with the loaded lists.
            var cloudStorageAccounts = this.recalculateUsedSpaceService.GetCloudStorageAccountsOptionallyWithUsedSpace(
                nonTypedCloudStorageAccounts.Include(x => x.StorageServer).ToList(),
                typedCloudStorageAccounts.Include(x => x.AmazonS3CompatibleStorageServer).ToList(),
                this.mapper,
                queryOptions);

            // Ok wraps whatever the service returned in a 200 result.
            return Ok(cloudStorageAccounts);
        }
    }
}
