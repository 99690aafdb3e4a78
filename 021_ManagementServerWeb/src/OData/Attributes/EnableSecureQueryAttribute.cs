/*
 * Extends OData's EnableQuery so that each entity type a query selects from is checked against the
 * caller's roles before the standard query validation runs. ValidateQuery asks the query options
 * for a map of selected types to property names and looks each type up in PermissionMap. It lets
 * the query proceed if the type needs no role or the user holds any listed role. Storage server
 * types take a stricter path: without a details or edit role, the caller may select only the
 * properties listed in AllowedProperties. A failed check throws a ProblemDetailsException carrying
 * a 403 built from the request, and only a query whose every type passes reaches
 * base.ValidateQuery.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Kendo.Mvc.Extensions;

using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using ManagementServer.Web.Common.Models.Agents.Devices.Cloud;
using ManagementServer.Web.Common.Models.Agents.Devices.FileSystem;
using ManagementServer.Web.Common.Models.Agents.Devices.FTP;
using ManagementServer.Web.Common.Models.Agents.Devices.Local;
using ManagementServer.Web.Common.Models.Agents.Devices.Network;
using ManagementServer.Web.Common.Models.BackupClientSetupInstallers;
using ManagementServer.Web.Common.Models.CloudStorageAccountComputers;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Common.Models.Roles;
using ManagementServer.Web.Common.Models.SoftwarePublisherCertificates;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.Common.Models.ViewStates;
using ManagementServer.Web.Extensions;

using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNetCore.Http;
using Job = ManagementServer.Web.Common.Models.Jobs.Job;
using Role = ManagementServer.Web.Common.Models.Roles.Role;
using StorageServer = ManagementServer.Web.Common.Models.StorageServers.StorageServer;

namespace ManagementServer.Web.OData.Attributes
{
    /// <summary>
    /// The attribute may be applied once per action or controller, and Inherited = true lets
    /// controllers derived from a marked one keep the check.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class EnableSecureQueryAttribute : EnableQueryAttribute
    {
        /// <summary>
        /// Lists the roles that allow querying each entity type. Holding any one of them is enough,
        /// and an empty array means no role is needed, as for Culture, UserPreference and
        /// ViewState. Lookups use the exact runtime type through the indexer, so each derived type
        /// (each job kind, device kind and cloud storage account kind) needs its own entry. A
        /// selected type with no entry makes ValidateQuery throw KeyNotFoundException instead of
        /// returning a 403.
        /// </summary>
        private static readonly Dictionary<Type, string[]> PermissionMap =
            new Dictionary<Type, string[]>
            {
                {
                    typeof(Agent),
                    new[]
                    {
                        "ViewAgentsAndGroups",
                        "AccessAllGroups",
                        "EditAgents"
                    }
                },
                {
                    typeof(AgentGroup),
                    new[]
                    {
                        "ViewAgentsAndGroups",
                        "AccessAllGroups",
                        "EditGroups"
                    }
                },
                {
                    typeof(AgentNote),
                    new[]
                    {
                        "ViewAgentsAndGroups",
                        "AccessAllGroups",
                        "EditAgents"
                    }
                },
                {
                    typeof(AmazonS3CompatibleCloudStorageAccount),
                    new[]
                    {
                        "ViewCloudStorageAccounts",
                        "EditCloudStorageAccounts"
                    }
                },
                {
                    typeof(AmazonS3CompatibleDevice),
                    new[]
                    {
                        "ViewAgentsAndGroups",
                        "AccessAllGroups",
                        "EditAgents"
                    }
                },
                {
                    typeof(AmazonS3CompatibleStorageServer),
                    new[]
                    {
                        "AccessAllStorageServers",
                        "ViewStorageServers",
                        "ViewStorageServerDetails",
                        "EditStorageServers"
                    }
                },
                {
                    typeof(AmazonS3Device),
                    new[]
                    {
                        "ViewAgentsAndGroups",
                        "AccessAllGroups",
                        "EditAgents"
                    }
                },
                {
                    typeof(ApplicationSetting),
                    new[]
                    {
                        "ViewSettings",
                        "EditSettings"
                    }
                },
                {
                    typeof(BackupClientSetupInstaller),
                    new[]
                    {
                        "ViewAgentsAndGroups",
                        "EditGroups"
                    }
                },
                {
                    typeof(BackupImportJob),
                    new[]
                    {
                        "ViewBackupJobs",
                        "EditBackupJobs"
                    }
                },
                {
                    typeof(BackupRetentionJob),
                    new[]
                    {
                        "ViewBackupJobs",
                        "EditBackupJobs"
                    }
                },
                {
                    typeof(BackupVerifyJob),
                    new[]
                    {
                        "ViewBackupJobs",
                        "EditBackupJobs"
                    }
                },
                {
                    typeof(CloudDevice),
                    new[]
                    {
                        "ViewAgentsAndGroups",
                        "AccessAllGroups",
                        "EditAgents"
                    }
                },
                {
                    typeof(CloudStorageAccount),
                    new[]
                    {
                        "ViewCloudStorageAccounts",
                        "EditCloudStorageAccounts"
                    }
                },
                {
                    typeof(Service.BLL.Models.CloudStorageAccountComputer),
                    new[]
                    {
                        "ViewCloudStorageAccounts",
                        "EditCloudStorageAccounts"
                    }
                },
                {
                    typeof(CloudStorageAccountComputer),
                    new[]
                    {
                        "ViewCloudStorageAccounts",
                        "EditCloudStorageAccounts"
                    }
                },
                {
                    typeof(Culture),
                    new string[] { }
                },
                {
                    typeof(Device),
                    new[]
                    {
                        "ViewAgentsAndGroups",
                        "AccessAllGroups",
                        "EditAgents"
                    }
                },
                {
                    typeof(EmailServerType),
                    new[]
                    {
                        "ViewBackupJobs",
                        "EditBackupJobs"
                    }
                },
                {
                    typeof(FileBackupJob),
                    new[]
                    {
                        "ViewBackupJobs",
                        "EditBackupJobs"
                    }
                },
                {
                    typeof(FileCopyJob),
                    new[]
                    {
                        "ViewBackupJobs",
                        "EditBackupJobs"
                    }
                },
                {
                    typeof(FileRestoreJob),
                    new[]
                    {
                        "ViewBackupJobs",
                        "EditBackupJobs"
                    }
                },
                {
                    typeof(FtpDevice),
                    new[]
                    {
                        "ViewAgentsAndGroups",
                        "AccessAllGroups",
                        "EditAgents"
                    }
                },
                {
                    typeof(Group),
                    new[]
                    {
                        "ViewAgentsAndGroups",
                        "AccessAllGroups",
                        "EditGroups"
                    }
                },
                {
                    typeof(GroupNote),
                    new[]
                    {
                        "ViewAgentsAndGroups",
                        "AccessAllGroups",
                        "EditGroups"
                    }
                },
                {
                    typeof(GroupSoftwarePublisherCertificate),
                    new[]
                    {
                        "AccessAllGroups",
                        "EditGroups",
                        "ViewAgentsAndGroups"
                    }
                },
                {
                    typeof(HyperVVirtualMachineFileLevelBackupJob),
                    new[]
                    {
                        "ViewBackupJobs",
                        "EditBackupJobs"
                    }
                },
                {
                    typeof(HyperVVirtualMachineReplicationBackupJob),
                    new[]
                    {
                        "ViewBackupJobs",
                        "EditBackupJobs"
                    }
                },
                {
                    typeof(ICloudStorageAccount),
                    new[]
                    {
                        "ViewCloudStorageAccounts",
                        "EditCloudStorageAccounts"
                    }
                },
                {
                    typeof(ImageBackupJob),
                    new[]
                    {
                        "ViewBackupJobs",
                        "EditBackupJobs"
                    }
                },
                {
                    typeof(ImageRestoreJob),
                    new[]
                    {
                        "ViewBackupJobs",
                        "EditBackupJobs"
                    }
                },
                {
                    typeof(Service.BLL.Models.Invoice),
                    new[]
                    {
                        "ViewStorageServers",
                        "ViewStorageServerDetails",
                        "EditStorageServers"
                    }
                },
                {
                    typeof(Job),
                    new[]
                    {
                        "ViewBackupJobs",
                        "EditBackupJobs"
                    }
                },
                {
                    typeof(JobHistory),
                    new[]
                    {
                        "ViewBackupLogs",
                        "ViewJobHistory",
                        "ViewBackupJobs",
                        "EditBackupJobs"
                    }
                },
                {
                    typeof(JobLog),
                    new[]
                    {
                        "ViewBackupLogs",
                        "ViewJobHistory",
                        "ViewBackupJobs",
                        "EditBackupJobs"
                    }
                },
                {
                    typeof(JobStatus),
                    new[]
                    {
                        "ViewBackupJobs",
                        "EditBackupJobs"
                    }
                },
                {
                    typeof(LocalDevice),
                    new[]
                    {
                        "ViewAgentsAndGroups",
                        "AccessAllGroups",
                        "EditAgents"
                    }
                },
                {
                    typeof(NetworkDevice),
                    new[]
                    {
                        "ViewAgentsAndGroups",
                        "AccessAllGroups",
                        "EditAgents"
                    }
                },
                {
                    typeof(Notification),
                    new[]
                    {
                        "ViewAlerts",
                        "EditAlerts"
                    }
                },
                {
                    // The notification triggers' lookups, read by those who see or edit alerts
                    // (as the DaysOfTheMonth/DaysOfTheWeek lists demand).
                    typeof(DayOfTheMonth),
                    new[]
                    {
                        "ViewAlerts",
                        "EditAlerts"
                    }
                },
                {
                    typeof(DayOfTheWeek),
                    new[]
                    {
                        "ViewAlerts",
                        "EditAlerts"
                    }
                },
                {
                    typeof(NotificationIntervalType),
                    new[]
                    {
                        "ViewAlerts",
                        "EditAlerts"
                    }
                },
                {
                    typeof(ObnoLorCloudStorageAccount),
                    new[]
                    {
                        "ViewCloudStorageAccounts",
                        "EditCloudStorageAccounts"
                    }
                },
                {
                    typeof(ObnoLorStorageServer),
                    new[]
                    {
                        "AccessAllStorageServers",
                        "ViewStorageServers",
                        "ViewStorageServerDetails",
                        "EditStorageServers"
                    }
                },
                {
                    typeof(Role),
                    new[]
                    {
                        "ViewRoles",
                        "EditRoles"
                    }
                },
                {
                    typeof(StorageServer),
                    new[]
                    {
                        "AccessAllStorageServers",
                        "ViewStorageServers",
                        "ViewStorageServerDetails",
                        "EditStorageServers"
                    }
                },
                {
                    typeof(Service.BLL.Models.StorageServerGroup),
                    new[]
                    {
                        "ViewStorageServerGroups",
                        "EditStorageServerGroups"
                    }
                },
                {
                    typeof(Service.BLL.Models.StorageServerUser),
                    new[]
                    {
                        "ViewStorageServerGroups",
                        "EditStorageServerGroups"
                    }
                },
                {
                    typeof(SystemDevice),
                    new[]
                    {
                        "ViewAgentsAndGroups",
                        "AccessAllGroups",
                        "EditAgents"
                    }
                },
                {
                    typeof(Trigger),
                    new[]
                    {
                        "ViewAlerts",
                        "EditAlerts"
                    }
                },
                {
                    typeof(User),
                    new[]
                    {
                        "ViewUsers",
                        "EditUsers"
                    }
                },
                {
                    typeof(UserPreference),
                    new string[] { }
                },
                {
                    typeof(VirtualMachineFileLevelBackupJob),
                    new[]
                    {
                        "ViewBackupJobs",
                        "EditBackupJobs"
                    }
                },
                {
                    typeof(VirtualMachineFileLevelRestoreJob),
                    new[]
                    {
                        "ViewBackupJobs",
                        "EditBackupJobs"
                    }
                },
                {
                    typeof(VirtualMachineReplicationBackupJob),
                    new[]
                    {
                        "ViewBackupJobs",
                        "EditBackupJobs"
                    }
                },
                {
                    typeof(VMwareVirtualMachineFileLevelBackupJob),
                    new[]
                    {
                        "ViewBackupJobs",
                        "EditBackupJobs"
                    }
                },
                {
                    typeof(VMwareVirtualMachineReplicationBackupJob),
                    new[]
                    {
                        "ViewBackupJobs",
                        "EditBackupJobs"
                    }
                },
                {
                    typeof(ViewState),
                    new string[] { }
                }
            };

        /// <summary>
        /// Lists the properties that a caller without ViewStorageServerDetails or
        /// EditStorageServers may still select on storage server types. Only these three types are
        /// keyed, and any other selected type counts as unrestricted in the check inside
        /// ValidateQuery. The three lists share the same four names, and only
        /// AmazonS3CompatibleStorageServer also allows Name.
        /// </summary>
        private static readonly Dictionary<Type, string[]> AllowedProperties =
            new Dictionary<Type, string[]>
            {
                {
                    typeof(StorageServer),
                    new[]
                    {
                        nameof(StorageServer.IsDefault),
                        nameof(StorageServer.StorageServerId),
                        nameof(StorageServer.TermsAndConditions),
                        nameof(StorageServer
                            .UserIsRequiredToEnterBackupClientLicenseKey)
                    }
                },
                {
                    typeof(ObnoLorStorageServer),
                    new[]
                    {
                        nameof(StorageServer.IsDefault),
                        nameof(StorageServer.StorageServerId),
                        nameof(StorageServer.TermsAndConditions),
                        nameof(StorageServer
                            .UserIsRequiredToEnterBackupClientLicenseKey)
                    }
                },
                {
                    typeof(AmazonS3CompatibleStorageServer),
                    new[]
                    {
                        nameof(StorageServer.IsDefault),
                        nameof(AmazonS3CompatibleStorageServer.Name),
                        nameof(StorageServer.StorageServerId),
                        nameof(StorageServer.TermsAndConditions),
                        nameof(StorageServer
                            .UserIsRequiredToEnterBackupClientLicenseKey)
                    }
                }
            };

        /// <summary>
        /// Called by the EnableQuery pipeline with the parsed query options. All role checks here
        /// run before base validation, so a caller lacking rights gets a 403 even for a query that
        /// the base would reject for another reason.
        /// </summary>
        public override void ValidateQuery(HttpRequest request, ODataQueryOptions queryOptions)
        {
            // The returned map pairs each selected entity type with the property names selected on
            // it. Every later check reads this one map, and an empty map skips the loop and goes
            // straight to base validation.
            IDictionary<Type, List<string>> selectedProperties =
                queryOptions.GetSelectedProperties();

            // Roles are read from the request's ClaimsPrincipal through IsInRole, so the
            // permission names in PermissionMap must match the role names carried by the user.
            System.Security.Claims.ClaimsPrincipal user = request.HttpContext.User;

            // Each type is judged separately; the first type that fails throws, and later types
            // are not examined.
            foreach (Type type in selectedProperties.Select(x => x.Key))
            {
                // Uses the indexer rather than TryGetValue, so a type that is missing from
                // PermissionMap throws here.
                string[] permissions = PermissionMap[type];

                // An empty list means any caller may query the type, for example Culture or
                // ViewState.
                if (!permissions.Any())
                {
                    continue;
                }

                // This is the general rule: any one listed role admits the type, with
                // user.IsInRole passed as the predicate. For example, a user holding only
                // ViewBackupJobs who queries FileBackupJob passes here. Storage server types are
                // excluded, so AccessAllStorageServers or ViewStorageServers alone does not admit
                // them; they always fall to the stricter branch below.
                if (permissions.Any(user.IsInRole) &&
                    !typeof(StorageServer).IsAssignableFrom(type))
                {
                    // An admitted type skips every remaining check for itself, including the
                    // AllowedProperties test.
                    continue;
                }

                // Catches StorageServer and its derived types, for example ObnoLorStorageServer,
                // through IsAssignableFrom.
                if (typeof(StorageServer).IsAssignableFrom(type))
                {
                    // Only these two roles lift the property limit for storage server types. A
                    // caller with neither, even one with no storage server role at all, can still
                    // pass by selecting only allowed properties.
                    if (user.IsInRole("ViewStorageServerDetails") ||
                        user.IsInRole("EditStorageServers"))
                    {
                        continue;
                    }

                    // Tests every selected type, not just the current one. A type with no
                    // AllowedProperties entry always passes, and a keyed type passes only if each
                    // of its selected names is in its list. For example, selecting IsDefault and
                    // StorageServerId on ObnoLorStorageServer passes, while among the keyed types
                    // Name is accepted only for AmazonS3CompatibleStorageServer.
                    bool isAllAllowedPropertiesForAllTypesSelected =
                        selectedProperties
                            .All(x => x.Value
                                    .All(y => !AllowedProperties.ContainsKey(x.Key) ||
                                          AllowedProperties[x.Key].Contains(y)));

                    // This verdict covers the whole map, so each storage server type in the same
                    // query gets the same answer here.
                    if (isAllAllowedPropertiesForAllTypesSelected)
                    {
                        continue;
                    }

                    // Builds one line per offending type, joined with Environment.NewLine. The
                    // filter repeats the test above in negated form, so only keyed types reach the
                    // Select, and the AllowedProperties indexer there cannot miss.
                    string detail = string.Join(
                        Environment.NewLine,
                        selectedProperties
                            .Where(x => !x.Value
                                    .All(y => !AllowedProperties.ContainsKey(x.Key) ||
                                          AllowedProperties[x.Key].Contains(y)))
                            .Select(x =>
                                "Only the following properties on type " +
                                $"'{x.Key.Name}' can be selected: " +
                                $"{string.Join(',', AllowedProperties[x.Key])}"));

                    // Create403ForbiddenProblemDetails builds the problem from the request using
                    // this detail text.
                    Microsoft.AspNetCore.Mvc.ProblemDetails problemDetails =
                        request.Create403ForbiddenProblemDetails(detail);

                    // Throwing ProblemDetailsException hands the 403 response to the problem
                    // details middleware. The first offending storage server type triggers it, and
                    // the detail covers every offending keyed type in the query at once.
                    throw new Hellang.Middleware.ProblemDetails.ProblemDetailsException(
                        problemDetails);
                }

                // Reached only for a type that is not a storage server, whose role list is not
                // empty and where the user holds none of those roles. The message lists every role
                // that would admit the type, each passed through SplitPascalCase and joined with a
                // comma and a space. For example, a user holding only ViewAlerts who selects Job
                // gets the two backup job roles listed.
                Microsoft.AspNetCore.Mvc.ProblemDetails usersProblemDetails =
                    request.Create403ForbiddenProblemDetails(
                        "The user must be granted at least one of the following " +
                        $"permissions: {string.Join(", ", permissions.Select(x => x.SplitPascalCase()))}");

                // Throwing stops the loop, so no later type and no base validation runs for this
                // request.
                throw new Hellang.Middleware.ProblemDetails.ProblemDetailsException(usersProblemDetails);
            }

            // The standard EnableQuery validation runs only after every selected type has passed
            // the role checks, or when nothing was selected.
            base.ValidateQuery(request, queryOptions);
        }
    }
}
