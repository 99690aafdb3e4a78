/*
 * Serves a form POST that lists the contents of an agent's cloud-device temporary files folder. It
 * reads the target path from the form and looks up the agent by its numeric key. It then checks
 * agent permission and asks the management service for that folder using the agent's GUID. Each
 * returned item is mapped to a Kendo FileManagerEntry for the file-manager widget.
 */
using System.Collections.Generic;
using System.Linq;
using ManagementServer.Database.Model;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.ManagementServiceClient;
using ManagementServer.Web.Security;
using Ardalis.ApiEndpoints;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;

namespace ManagementServer.Web.ApiEndpoints.Agents.BrowseCloudDeviceTemporaryFilesFolder
{
    [ControllerName("Agents")]
    public class BrowseCloudDeviceTemporaryFilesFolderEndpoint : Ardalis.ApiEndpoints.BaseEndpoint.WithRequest<long>.WithResponse<IEnumerable<FileManagerEntry>>
    {
        private readonly ManagementServerDatabase database;
        private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;
        private readonly ManagementServiceClientProxyFactory managementServiceClientProxyFactory;

        public BrowseCloudDeviceTemporaryFilesFolderEndpoint(ManagementServerDatabase database, HttpEndpointPermissionsValidator httpEndpointPermissionsValidator, ManagementServiceClientProxyFactory managementServiceClientProxyFactory)
        {
            this.database = database;
            this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
            this.managementServiceClientProxyFactory = managementServiceClientProxyFactory;
        }

        [HttpPost("api/Agents({key})/BrowseCloudDeviceTemporaryFilesFolder")]
        [Consumes("application/x-www-form-urlencoded")]
        [AuthorizeAnyRole("AccessAllGroups", "EditAgents")]
        [ProducesJson]
        [OpenApiOperation("BrowseCloudDeviceTemporaryFilesFolder")]
        [OpenApiTags("Agents")]
        public override ActionResult<IEnumerable<FileManagerEntry>> Handle([FromRoute] long key)
        {
            var form = Request.Form;
            // Casting StringValues to string yields null when the form has no "target" field, and
            // comma-joins the values when there are several.
            var target = (string)form["target"];

            // SingleOrDefault throws if more than one agent row has this id.
            var agent = database.agents.SingleOrDefault(m => m.AgentId == key);
            if (agent == null)
            {
                // An unknown key returns 404 before any permission check runs.
                return NotFound();
            }

            httpEndpointPermissionsValidator.ValidateAgentPermission(key);

            var agentGuid = agent.AgentGuid;

            // A new service proxy is created for each request and disposed when this block exits.
            using (var managementServiceClient = managementServiceClientProxyFactory.Create())
            {
                var directories = managementServiceClient.BrowseCloudDeviceTemporaryFilesFolder(agentGuid, target);

                // A null size becomes 0. Only items of type Folder are marked as directories.
                // Every entry gets an empty extension and HasDirectories false, whatever the
                // service returned.
                return Ok(directories.Select(x => new FileManagerEntry
                {
                    Name = x.Name,
                    Size = x.SizeInBytes.GetValueOrDefault(),
                    Path = x.Path,
                    Extension = string.Empty,
                    IsDirectory = x.Type == Service.BLL.BackupSourceObjectType.Folder,
                    HasDirectories = false,
                }));
            }
        }
    }
}
