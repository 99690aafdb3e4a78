using System;
using JetBrains.Annotations;
using ManagementServer.Web.Common.Models.Validator;
using ManagementServer.Web.Common.Validation;
using ManagementServer.Web.Exceptions;
using FluentValidation;
using Microsoft.AspNetCore.Mvc;
using ManagementServer.Web.Validation;

namespace ManagementServer.Web.ApiEndpoints.BackupClientSetupInstallers.Download
{
    /// <summary>
    /// Configuration for the downloading of backup client setup installers. Properties decorated with <see cref="FromQueryAttribute"/> will not be bound from body, but query instead.
    /// </summary>
    public class BackupClientSetupInstallerConfiguration
    {
        /// <summary>
        /// The URL for the management server. The URL cannot contain path information or a query string.
        /// This must be null or a valid URL like, "<see href="http://myhost/"/>" or "<see href="https://myhost/" />" or "<see href="http://myhost.com/" />" or "<see href="https://myhost.com" />".
        /// Property is decorated with <see cref="FromQueryAttribute"/> and will be bound from the query string.
        /// </summary>
        [FromQuery]
        public Uri ManagementServerUrl { get; set; }

        /// <summary>
        ///  The group identifier to use to determine what the default group for approved backup agents.
        /// If the <see cref="ManagementServerDefaultGroupId"/> is null, then the client will not use a default group but will prompt the backup user for a group instead.
        /// Otherwise, if the management server can be contacted and the group is valid, the new backup agent will use this as the default group
        /// - and, if in the Microsoft network environment, a registry setting will be added to HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft Online Backup\Client\Credentials\GroupSecretKey.
        /// Property is decorated with <see cref="FromQueryAttribute"/> and will be bound from the query string.
        /// </summary>
        [FromQuery]
        public long? ManagementServerDefaultGroupId { get; set; }

        /// <summary>
        ///  Sets whether the backup client will use or not the server URL specified in the registry setting HKLM\Software\Microsoft\Microsoft Online Backup\Client\ManagementServerURL.
        /// The backup client installer will always add the ManagementServerURL registry setting if the <see cref="ManagementServerUrl"/> is not null.
        /// If <see cref="ManagementServerUrl"/> is not null and <see cref="UseDefaultManagementServerUrl"/> is false, then the setting value will be a <see langword="string"/> type.
        /// Otherwise, if <see cref="UseDefaultManagementServerUrl"/> is true, then the setting value will be a <see langword="Dword"/> value containing 1. If <see cref="ManagementServerUrl"/> is null, then <see cref="UseDefaultManagementServerUrl"/> value is ignored.
        /// Property is decorated with <see cref="FromQueryAttribute"/> and will be bound from the query string.
        /// </summary>
        [FromQuery]
        public bool UseDefaultManagementServerUrl { get; set; }

        /// <summary>
        /// Validator that ensures request validity.
        /// </summary>
        public class BackupClientSetupInstallerConfigurationValidator : AbstractValidator<BackupClientSetupInstallerConfiguration>
        {
            /// <summary>
            /// Constructs a validation instance using the predefined rules.
            /// </summary>
            [UsedImplicitly]
            public BackupClientSetupInstallerConfigurationValidator(IAccessibleGroupValidator accessibleGroupValidator)
            {
                // A null URL skips the endpoint check entirely, so omitting the query parameter is
                // allowed and means no server address is preset in the installer.
                When(x => x.ManagementServerUrl != null,
                    () =>
                        RuleFor(x => x.ManagementServerUrl).SetValidator(new ServiceEndpointValidator<BackupClientSetupInstallerConfiguration>()));

                // The group check only runs when an identifier is given; it is asynchronous, so
                // the validator must be invoked through the async validation path for this rule to
                // apply.
                When(x => x.ManagementServerDefaultGroupId.HasValue,
                    () => RuleFor(x => x.ManagementServerDefaultGroupId).SetAsyncValidator(new ManagementServerGroupValidator<BackupClientSetupInstallerConfiguration>(accessibleGroupValidator)));
            }
        }
    }
}
