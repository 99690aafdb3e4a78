/*
 * Validates Amazon S3-compatible storage server forms by applying the shared timeout range rule to
 * Timeout.
 */
using FluentValidation;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.Common.Validation;

namespace ManagementServer.Web.Razor.Validation;

public class AmazonS3CompatibleStorageServerBaseFormValidator<T> : AbstractValidator<T> where T : IAmazonS3CompatibleStorageServer
{
    public AmazonS3CompatibleStorageServerBaseFormValidator()
    {
        RuleFor(x => x.Timeout).WithinAmazonS3CompatibleStorageServerTimeoutRangeWithMessage();
    }
}
