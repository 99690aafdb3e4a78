/*
 * Handles an OData PATCH for one Amazon S3 compatible cloud storage account identified by key.
 * Handle loads the stored entity, maps it to the web model, checks the request against a list of
 * read-only fields, applies the Delta, then adjusts Encrypted and EncryptionKey so the two agree.
 * A changed storage server is checked for permission, and the merged model is validated and copied
 * back onto the entity. The entity is then sent to the management service through a client proxy,
 * and the cached set is invalidated before the updated model is returned. Any of the three
 * validation points ends the request with a validation problem.
 */
using System.Linq;
using AutoMapper;
using Encryption;
using FluentValidation;
using FluentValidation.AspNetCore;
using Hellang.Middleware.ProblemDetails;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Service.BLL.Models.StorageServers;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Service.BLL.Services;
using ManagementServer.Services.BLL.Services;
using ManagementServer.Web.ApiEndpoints.CloudStorageAccounts.Update.Examples;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Extensions;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.ManagementServiceClient;
using ManagementServer.Web.Security;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.Validation;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using NSwag.Annotations;
using System.Collections.Generic;
using System.Linq.Expressions;
using ManagementServer.Web.OData.Endpoints;
using AmazonS3CompatibleCloudStorageAccount = ManagementServer.Web.Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount;

namespace ManagementServer.Web.ApiEndpoints.CloudStorageAccounts.Update
{
    /// <summary>
    /// Uses the CloudStorageAccounts controller name like the list endpoint. The request pairs the
    /// route key with a Delta that records which web model properties the body set.
    /// </summary>
    [ControllerName("CloudStorageAccounts")]
    public class UpdateAmazonS3CompatibleCloudStorageAccountEndpoint
        : ODataEndpointBaseSync.WithRequest<long, Delta<AmazonS3CompatibleCloudStorageAccount>>.WithResponse<IActionResult>
    {
        private readonly ManagementServerDatabase database;

        private readonly IMapper mapper;

        private readonly IUserProvider userProvider;

        /// <summary>
        /// Used both for the default storage server lookup and by the validator built inside
        /// Handle.
        /// </summary>
        private readonly CloudStorageAccountRepository cloudStorageAccountRepository;
        private readonly ICloudStorageAccountService cloudStorageAccountService;
        /// <summary>
        /// The license service and the logger factory are only passed on to the validator.
        /// </summary>
        private readonly ILicenseService licenseService;

        private readonly ILoggerFactory loggerFactory;

        private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;

        /// <summary>
        /// Creates one proxy per request, which the using block disposes once the update is sent.
        /// </summary>
        private readonly ManagementServiceClientProxyFactory managementServiceClientProxyFactory;

        public UpdateAmazonS3CompatibleCloudStorageAccountEndpoint(
            ManagementServerDatabase database,
            IMapper mapper,
            IUserProvider userProvider,
            CloudStorageAccountRepository cloudStorageAccountRepository,
            ICloudStorageAccountService cloudStorageAccountService,
            ILicenseService licenseService,
            ILoggerFactory loggerFactory,
            HttpEndpointPermissionsValidator httpEndpointPermissionsValidator,
            ManagementServiceClientProxyFactory managementServiceClientProxyFactory
        )
        {
            this.database = database;
            this.mapper = mapper;
            this.userProvider = userProvider;
            this.cloudStorageAccountRepository = cloudStorageAccountRepository;
            this.cloudStorageAccountService = cloudStorageAccountService;
            this.licenseService = licenseService;
            this.loggerFactory = loggerFactory;
            this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
            this.managementServiceClientProxyFactory = managementServiceClientProxyFactory;
        }

        [HttpPatch]
        [ODataRoute("CloudStorageAccounts({key})/CloudStorageAccount.AmazonS3CompatibleCloudStorageAccount")]
        [ActionName("PatchAmazonS3CompatibleCloudStorageAccount")]
        [OpenApiOperation("PatchAmazonS3CompatibleCloudStorageAccount")]
        [OpenApiTags(nameof(CloudStorageAccounts))]
        [AuthorizeAnyRole("EditCloudStorageAccounts")]
        [ConsumesJson]
        [ProducesJson]
        [RequiresValidModelState]
        [OpenApiRequestExample(typeof(Delta<AmazonS3CompatibleCloudStorageAccount>), typeof(UpdateAmazonS3CompatibleCloudStorageAccountRequestExamples))]
        [OpenApiResponseExample(StatusCodes.Status200OK, typeof(UpdateAmazonS3CompatibleCloudStorageAccountResponseExamples))]
        [ProducesStatus200OKResponse(typeof(AmazonS3CompatibleCloudStorageAccount))]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus404NotFoundResponse]
        [ProducesStatus415UnsupportedMediaTypeResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override IActionResult Handle([FromRoute] long key, [FromBody] Delta<AmazonS3CompatibleCloudStorageAccount> request)
        {
            // Catches binding errors in the body before any database work.
            if (!ModelState.IsValid)
            {
                return this.ValidationProblem(ModelState);
            }

            string userName = userProvider.GetName();

            // If user is in EditStorageServers, we must get the user that created it, as it could be another user than the logged in user.
            if (User.IsInRole("EditStorageServers"))
            {
                userName = cloudStorageAccountService.GetUserNameForAmazonS3CompatibleCloudStorageAccount(key);
            }

            // The lookup requires both the owner name and the id. For a caller without
            // EditStorageServers, an account owned by someone else is therefore reported as not
            // found, just like a missing one.
            Database.Model.AmazonS3CompatibleCloudStorageAccount cloudStorageAccount = database.AmazonS3CompatibleCloudStorageAccounts
                .SingleOrDefault(x => x.User.UserName == userName && x.AmazonS3CompatibleCloudStorageAccountId == key)
                ?? throw new AmazonS3CompatibleCloudStorageAccountNotFoundException(key);

            // The patch is applied to this mapped copy, not to the entity, so the entity changes
            // only after validation passes. MapFromBackupClientLicense is false here and true for
            // the response at the end.
            AmazonS3CompatibleCloudStorageAccount cloudStorageAccountToPatch = mapper.Map<Database.Model.AmazonS3CompatibleCloudStorageAccount, AmazonS3CompatibleCloudStorageAccount>(cloudStorageAccount, options =>
            {
                options.MapFromBackupClientLicense(false);
            });
            // These names, together with the request and the mapped copy, go to
            // ValidateReadOnlyFields. Errors it records are returned by the ModelState check that
            // follows.
            List<string> readOnlyFields = new List<string>()
            {
                nameof(AmazonS3CompatibleCloudStorageAccount.StorageServerId),
                nameof(AmazonS3CompatibleCloudStorageAccount.BackupDirectory),
                nameof(AmazonS3CompatibleCloudStorageAccount.BackupClientLicenseKey),
                nameof(AmazonS3CompatibleCloudStorageAccount.Encrypted),
                nameof(AmazonS3CompatibleCloudStorageAccount.EncryptionKey),
                nameof(AmazonS3CompatibleCloudStorageAccount.QuotaInGigabytes),
            };

            ValidateReadOnlyFields(request, cloudStorageAccountToPatch, readOnlyFields);

            if (!ModelState.IsValid)
            {
                return this.ValidationProblem(ModelState);
            }

            // Writes onto the copy only the properties present in the body. The rules below read
            // GetChangedPropertyNames to know which those were.
            request.Patch(cloudStorageAccountToPatch);

            IEnumerable<string> changedProperties = request.GetChangedPropertyNames();

            // Clearing the encryption key without changing Encrypted disables encryption
            if (changedProperties.Contains(nameof(AmazonS3CompatibleCloudStorageAccount.EncryptionKey))
                && !changedProperties.Contains(nameof(AmazonS3CompatibleCloudStorageAccount.Encrypted))
                && request.TryGetPropertyValue(nameof(AmazonS3CompatibleCloudStorageAccount.EncryptionKey), out object encryptionKeyValue) && encryptionKeyValue == null)
            {
                // For example, a body of {"EncryptionKey": null} alone sets Encrypted to false. If
                // the body sets both properties, this rule and the next are skipped and the
                // request values stand.
                cloudStorageAccountToPatch.Encrypted = false;
            }

            // Clear the encryption key when encryption is disabled
            if (changedProperties.Contains(nameof(AmazonS3CompatibleCloudStorageAccount.Encrypted))
                && !changedProperties.Contains(nameof(AmazonS3CompatibleCloudStorageAccount.EncryptionKey))
                && request.TryGetPropertyValue(nameof(AmazonS3CompatibleCloudStorageAccount.Encrypted), out object encryptedValue) && (bool)encryptedValue == false)
            {
                // For example, {"Encrypted": false} alone sets the key to null. The decrypt step
                // below then skips it because the key is empty.
                cloudStorageAccountToPatch.EncryptionKey = null;
            }

            // When the body did not touch the key, the copy still holds the value mapped from the
            // entity.
            if (!changedProperties.Contains(nameof(AmazonS3CompatibleCloudStorageAccount.EncryptionKey)))
            {
                // Decrypt property, as to not accidentally encrypt it twice
                if (!string.IsNullOrEmpty(cloudStorageAccountToPatch.EncryptionKey))
                {
                    cloudStorageAccountToPatch.EncryptionKey = EncryptionUtility.Decrypt(cloudStorageAccountToPatch.EncryptionKey);
                }
            }

            long? storageServerId = null;
            // Validate user is allowed to set this specific storage server
            if (changedProperties.Contains(nameof(AmazonS3CompatibleCloudStorageAccount.StorageServerId))
                && request.TryGetPropertyValue(nameof(AmazonS3CompatibleCloudStorageAccount.StorageServerId), out object storageServerIdValue))
            {
                // The boxed value is unboxed as long?. A null value leaves storageServerId null,
                // and the permission check is skipped.
                storageServerId = (long?)storageServerIdValue;
                if (storageServerId.HasValue)
                {
                    // A null result means no default server exists, so only the account's current
                    // server is exempt from the check.
                    IStorageServer defaultStorageServer = cloudStorageAccountRepository.GetDefaultStorageServer("Amazon S3 Compatible Storage Server", false);
                    if (storageServerId != cloudStorageAccount.AmazonS3CompatibleStorageServerId
                        && (defaultStorageServer == null || storageServerId != defaultStorageServer.StorageServerId))
                    {
                        // Only a move to a server that is neither the account's current one nor
                        // the default needs this check. For example, with current 3 and default 1,
                        // a request for 5 is checked, while a request for 1 or 3 is not.
                        httpEndpointPermissionsValidator.ValidateAmazonS3CompatilbeStorageServerPermission((long)storageServerIdValue);
                    }
                }
            }

            // Validation runs on the merged copy, not the Delta, so rules see stored and new
            // values together. The key is passed to the validator as well.
            var modelValidator = new AmazonS3CompatibleCloudStorageAccountValidator<AmazonS3CompatibleCloudStorageAccount>(cloudStorageAccountRepository, licenseService, loggerFactory, key);
            var validationResult = modelValidator.Validate(cloudStorageAccountToPatch);
            if (!validationResult.IsValid)
            {
                validationResult.AddToModelState(ModelState, null);
                return this.ValidationProblem(ModelState);
            }

            // Copies the validated values onto the entity loaded above; nothing on the entity
            // changes before this point.
            mapper.Map(cloudStorageAccountToPatch, cloudStorageAccount);

            using (ManagementServiceClientProxy client = managementServiceClientProxyFactory.Create())
            {
                // The service-layer definition is mapped from the updated entity, so it carries
                // the merged values.
                Service.BLL.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount definition =
                    mapper.Map<Database.Model.AmazonS3CompatibleCloudStorageAccount, Service.BLL.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount>(cloudStorageAccount);

                client.UpdateAmazonS3CompatibleCloudStorageAccount(definition);
            }
            // Runs after the service call returns and drops the cache entries for the set named
            // after this model type.
            DatabaseConfiguration.Cache.InvalidateSets(new[] { nameof(AmazonS3CompatibleCloudStorageAccount) });

            // Maps the entity once more for the response, this time with
            // MapFromBackupClientLicense(true). Both 200 and 204 are declared for this action.
            return Updated(mapper.Map<Database.Model.AmazonS3CompatibleCloudStorageAccount, AmazonS3CompatibleCloudStorageAccount>(cloudStorageAccount, options =>
            {
                options.MapFromBackupClientLicense(true);
            }));
        }
    }
}
