/*
 * Exposes a POST that asks the used-space service to recalculate how much storage cloud storage
 * accounts use, then answers 204 with no body. Callers with the EditStorageServers role trigger
 * the recalculation with no scope given. Other callers pass two query builders that limit it to
 * their own accounts.
 */
using Ardalis.ApiEndpoints;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Infrastructure.CloudStorageAccounts;
using ManagementServer.Web.Security;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using System.Data.Entity;
using System.Linq;
using System.Threading;

namespace ManagementServer.Web.ApiEndpoints.CloudStorageAccounts.RecalculateUsedSpace
{
    public class RecalculateUsedSpaceEndpoint : BaseEndpoint.WithoutRequest.WithoutResponse
    {
        private readonly IUserProvider userProvider;

        private readonly IRecalculateUsedSpaceService recalculateUsedSpaceService;

        public RecalculateUsedSpaceEndpoint(IUserProvider userProvider, IRecalculateUsedSpaceService recalculateUsedSpaceService)
        {
            this.userProvider = userProvider;
            this.recalculateUsedSpaceService = recalculateUsedSpaceService;
        }

        [HttpPost("api/CloudStorageAccounts/RecalculateUsedSpace")]
        [AuthorizeAnyRole("ViewCloudStorageAccounts")]
        [OpenApiTags(nameof(CloudStorageAccounts))]
        [OpenApiOperation("RecalculateCloudStorageAccountsUsedSpace")]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override ActionResult Handle()
        {
            string userName = userProvider.GetName();

            if (User.IsInRole("EditStorageServers"))
            {
                recalculateUsedSpaceService.RecalculateCloudStorageAccountUsedSpace(CancellationToken.None);
            }
            else
            {
                // Both builders take the database and filter by the caller's name. The first
                // covers AmazonS3CompatibleCloudStorageAccounts with their S3 compatible server,
                // and the second covers cloud_storage_accounts with their StorageServer, so both
                // account kinds are recalculated for this user.
                recalculateUsedSpaceService.RecalculateCloudStorageAccountUsedSpace(database => database.AmazonS3CompatibleCloudStorageAccounts.Include(x => x.AmazonS3CompatibleStorageServer).Where(x => x.User.UserName == userName), database => database.cloud_storage_accounts.Include(x => x.StorageServer).Where(x => x.User.UserName == userName), CancellationToken.None);
            }

            // Reached only after the service call returns; an exception from it skips this.
            return NoContent();
        }
    }
}
