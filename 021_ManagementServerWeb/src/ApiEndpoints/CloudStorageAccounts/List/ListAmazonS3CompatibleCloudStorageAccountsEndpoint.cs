/*
 * Serves an OData GET that lists Amazon S3 compatible cloud storage accounts, mapped to the web
 * model and optionally carrying their used space. Handle takes the caller's name from the user
 * provider and chooses the scope by role. Holders of EditStorageServers get every account, and
 * everyone else gets only accounts whose User.UserName matches. The chosen query is loaded
 * together with each account's storage server. It is then handed, with the mapper and the OData
 * query options, to the used-space service, whose result is returned.
 */
using System.Linq;
using AutoMapper;
using Hellang.Middleware.ProblemDetails;
using ManagementServer.Database.Model;
using ManagementServer.Web.ApiEndpoints.CloudStorageAccounts.List.Examples;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Infrastructure.CloudStorageAccounts;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.Security;
using ManagementServer.Web.Swagger;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Data.Entity;
using NSwag.Annotations;
using System.Collections.Generic;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNet.OData.Query;
using ManagementServer.Web.OData.Endpoints;
using System.Threading;
using AmazonS3CompatibleCloudStorageAccount = ManagementServer.Web.Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount;

namespace ManagementServer.Web.ApiEndpoints.CloudStorageAccounts.List
{
    /// <summary>
    /// Shares the CloudStorageAccounts controller name, so this action binds to that entity set.
    /// The request type carries the OData query options for the web model.
    /// </summary>
    [ControllerName("CloudStorageAccounts")]
    public class ListAmazonS3CompatibleCloudStorageAccountsEndpoint : ODataEndpointBaseSync.WithRequest<ODataQueryOptions<AmazonS3CompatibleCloudStorageAccount>>.WithResponse<ActionResult<IEnumerable<AmazonS3CompatibleCloudStorageAccount>>>
    {
        private readonly ManagementServerDatabase database;
        private readonly IMapper mapper;
        private readonly IUserProvider userProvider;
        private readonly IRecalculateUsedSpaceService recalculateUsedSpaceService;

        public ListAmazonS3CompatibleCloudStorageAccountsEndpoint(ManagementServerDatabase database, IMapper mapper, IUserProvider userProvider, IRecalculateUsedSpaceService recalculateUsedSpaceService)
        {
            this.database = database;
            this.mapper = mapper;
            this.userProvider = userProvider;
            this.recalculateUsedSpaceService = recalculateUsedSpaceService;
        }

        /// <summary>
        /// The route ends in a type-cast segment, so it addresses only the Amazon S3 compatible
        /// accounts within the CloudStorageAccounts set.
        /// </summary>
        [HttpGet]
        [ODataRoute("CloudStorageAccounts/CloudStorageAccount.AmazonS3CompatibleCloudStorageAccount")]
        [ActionName("GetCloudStorageAccountsFromAmazonS3CompatibleCloudStorageAccount")]
        [AuthorizeAnyRole("ViewCloudStorageAccounts")]
        [EnableSecureQuery]
        [OpenApiOperation("GetAmazonS3CompatibleCloudStorageAccounts")]
        [OpenApiTags(nameof(CloudStorageAccounts))]
        [OpenApiResponseExample(StatusCodes.Status200OK, typeof(ListAmazonS3CompatibleCloudStorageAccountsResponseExamples))]
        [ProducesStatus200OKResponse(typeof(ODataValue<IEnumerable<AmazonS3CompatibleCloudStorageAccount>>))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override ActionResult<IEnumerable<AmazonS3CompatibleCloudStorageAccount>> Handle(ODataQueryOptions<AmazonS3CompatibleCloudStorageAccount> queryOptions)
        {
            // Read before branching because the non-editor filter compares against it inside the
            // query expression.
            string userName = userProvider.GetName();

            IQueryable<Database.Model.AmazonS3CompatibleCloudStorageAccount> query;
            if (User.IsInRole("EditStorageServers"))
            {
                query = database.Set<Database.Model.AmazonS3CompatibleCloudStorageAccount>();
            }
            else
            {
                // The filter is part of the IQueryable, so it runs in the database before ToList
                // loads anything.
                query = database.AmazonS3CompatibleCloudStorageAccounts.Where(x => x.User.UserName == userName);
            }

            // Include loads each account's storage server in the same query. ToList then
            // materializes the rows, so the service receives an in-memory list, not a query.
            // CancellationToken.None means the request cannot cancel this work.
            IEnumerable<AmazonS3CompatibleCloudStorageAccount> result = recalculateUsedSpaceService.GetCloudStorageAccountsOptionallyWithUsedSpace(query.Include(x => x.AmazonS3CompatibleStorageServer).ToList(), mapper, queryOptions, CancellationToken.None);

            return Ok(result);
        }
    }
}
