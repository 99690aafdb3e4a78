/*
 * Holds the setup options for a backup client installer and validates them with FluentValidation.
 * The server URL is checked only when setting it is enabled and a value is given. A default group
 * id, when present, is checked by asking the management server API whether a group with that id
 * exists.
 */
using FluentValidation;
using ManagementServer.Web.Common.Validation;
using ManagementServer.Web.Razor.Abstractions;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ManagementServer.Web.Razor.Pages.BackupClientSetupInstallers
{
    public class BackupClientSetupInstallerConfiguration
    {
        public bool SetManagementServerUrl { get; set; }
        public string ManagementServerUrl { get; set; }
        public bool SetManagementServerDefaultGroup { get; set; }
        public long? ManagementServerDefaultGroupId { get; set; }

        public class BackupClientSetupInstallerConfigurationValidator : AbstractValidator<BackupClientSetupInstallerConfiguration>
        {
            private readonly IApiClientFactory apiClientFactory;
            private readonly IBaseAddressProvider baseAddressProvider;
            private readonly ICookieProvider cookieProvider;

            public BackupClientSetupInstallerConfigurationValidator(
                IApiClientFactory apiClientFactory,
                IBaseAddressProvider baseAddressProvider,
                ICookieProvider cookieProvider)
            {
                this.apiClientFactory = apiClientFactory;
                this.baseAddressProvider = baseAddressProvider;
                this.cookieProvider = cookieProvider;

                // When the flag is on but the URL is null or empty, the rule is skipped, so the
                // URL passes.
                When(x => x.SetManagementServerUrl && !string.IsNullOrEmpty(x.ManagementServerUrl), () =>
                {
                    RuleFor(x => x.ManagementServerUrl)
                        .SetValidator(new ServiceEndpointUrlValidator<BackupClientSetupInstallerConfiguration>());
                });

                // The check runs only when an id has a value, so a null id passes.
                When(x => x.ManagementServerDefaultGroupId.HasValue, () =>
                {
                    RuleFor(x => x.ManagementServerDefaultGroupId)
                        .Cascade(CascadeMode.Stop)
                        .MustAsync(GroupExistsAsync)
                        .WithMessage("The requested group with id '{PropertyValue}' doesn't exist or not authorized.");
                });
            }

            /// <summary>
            /// Builds a new API client for each check from the injected base address and cookie
            /// providers, and disposes it once the query finishes.
            /// </summary>
            private async Task<bool> GroupExistsAsync(long? groupId, CancellationToken token)
            {
                using (var apiClient = apiClientFactory.CreateClient(
                    baseAddressProvider,
                    cookieProvider))
                {
                    // The enclosing When guard means a value is present here. For id 42, the
                    // filter sent is "GroupId eq 42".
                    var result = await
                        apiClient.GetGroupsAsync(
                            filter: $"{nameof(Common.Models.Group.GroupId)} eq {groupId!.Value}",
                            cancellationToken: token);

                    // Returns true if at least one group matches. An empty result fails the rule
                    // with the message that names the id.
                    return result.Value.Any();
                }
            }
        }
    }
}
