/*
 * Supplies the OpenAPI example body for a list of roles. GetExample builds two role objects and
 * turns the list into an IQueryable so it matches the wrapper's type argument. It then wraps them
 * in an OData value whose "@odata.context" URL is built from the request-based ApplicationBaseUrl
 * that the base class computes. Both timestamps on each role come from the shared query-string
 * values provider. They therefore follow a parseable "dateTime" query parameter, converted to UTC,
 * and otherwise the UTC time at which that provider was constructed. The base constructor reads
 * httpContextAccessor.HttpContext.Request, so instances must be created while a request is being
 * handled.
 */
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.Linq;
using WebRole = ManagementServer.Web.Common.Models.Roles.Role;
using WebODataValueWithRolesContext = ManagementServer.Web.SwaggerExamples.ODataValueWithRolesContext<System.Linq.IQueryable<ManagementServer.Web.Common.Models.Roles.Role>>;

namespace ManagementServer.Web.SwaggerExamples
{
    /// <summary>
    ///  Roles response swagger example.
    /// </summary>
    public class GetRolesResponseExample : OpenApiExampleProvider<WebODataValueWithRolesContext>
    {
        public GetRolesResponseExample(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        /// <summary>
        /// Builds a fresh object graph on every call; nothing is cached between calls.
        /// </summary>
        public override WebODataValueWithRolesContext GetExample()
        {
            return new (ApplicationBaseUrl)
            {
                Value = new List<WebRole>()
                {
                    new WebRole()
                    {
                        // The first role is the one marked Default and sets only the two cloud
                        // storage account flags, while the second sets the full list of view, edit
                        // and access flags. Any flag not assigned here keeps whatever value the
                        // role type gives it.
                        RoleId = 1,
                        RoleName = "User",
                        Default = true,
                        Description = "The default user role",
                        ViewCloudStorageAccounts = true,
                        EditCloudStorageAccounts = true,
                        CreationDate = SwaggerExampleQueryStringValuesProvider.DateTime,
                        LastModified = SwaggerExampleQueryStringValuesProvider.DateTime,
                    },
                    new WebRole()
                    {
                        RoleId = 2,
                        RoleName = "Administrator",
                        Default = false,
                        Description = "Administrator",
                        ViewAgentsAndGroups = true,
                        ViewAlerts = true,
                        ViewBackupJobs = true,
                        ViewBackupLogs = true,
                        ViewDashboard = true,
                        ViewJobHistory = true,
                        AccessAllGroups = true,
                        AccessAllStorageServers = true,
                        CreateRestoreJobs = true,
                        EditAgents = true,
                        EditAlerts = true,
                        EditBackupJobs = true,
                        EditDashboard = true,
                        EditGroups = true,
                        EditReports = true,
                        EditRoles = true,
                        EditSettings = true,
                        EditStorageServers = true,
                        EditUsers = true,
                        StartBackupJobs = true,
                        StopJobs = true,
                        ViewReports = true,
                        ViewRoles = true,
                        ViewSettings = true,
                        ViewStorageServers = true,
                        ViewStorageServerDetails = true,
                        ViewUsers = true,
                        ViewCloudStorageAccounts = true,
                        ViewStorageServerGroups = true,
                        EditCloudStorageAccounts = true,
                        EditStorageServerGroups = true,
                        AccessAllStorageServerGroups = true,
                        ResetUserPasswords = true,
                        CreationDate = SwaggerExampleQueryStringValuesProvider.DateTime,
                        LastModified = SwaggerExampleQueryStringValuesProvider.DateTime,
                    }
                }.AsQueryable()
            };
        }
    }
}
