/*
 * Gives controllers derived from it two kinds of helpers: redirects that carry the current
 * request's query string along, and breadcrumb adjustments for the cloudscribe navigation. The
 * redirect helpers read Request.Query or Request.QueryString, so they work only while handling a
 * request. The overloads that take substitutes hand them to AsRouteValueDictionary together with
 * the incoming query. Each breadcrumb helper builds a NavigationNodeAdjuster for one sitemap key,
 * sets replacement text and usually a link for the breadcrumbs view filter, and registers it on
 * the HttpContext. It must run before the view renders the breadcrumbs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Text.Encodings.Web;
using cloudscribe.Web.Navigation;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Extensions;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.WebUtilities;

namespace ManagementServer.Web.Controllers
{
    /// <summary>
    /// Abstract so derived controllers inherit the helpers; it has no fields, and all input comes
    /// from Request, Url and the arguments.
    /// </summary>
    public abstract class BaseController : Controller
    {
        protected RedirectToActionResult RedirectToActionWithQueryString(string actionName)
        {
            // No substitutes are passed here, so only the current query is handed over to build
            // the route values.
            var routeValues = Request.Query.AsRouteValueDictionary(null);
            return RedirectToAction(actionName, routeValues);
        }

        protected RedirectToActionResult RedirectToActionWithQueryString(string actionName, string controllerName)
        {
            var routeValues = Request.Query.AsRouteValueDictionary(null);
            return RedirectToAction(actionName, controllerName, routeValues);
        }

        protected RedirectToActionResult RedirectToActionWithQueryString(string actionName, string controllerName, object substitutes)
        {
            var routeValues = Request.Query.AsRouteValueDictionary(substitutes);
            return RedirectToAction(actionName, controllerName, routeValues);
        }

        protected string GetUrlWithQueryString(string url)
        {
            // QueryString renders with its leading '?' or as an empty string, so plain
            // concatenation works: url '~/CloudStorageAccounts' with query '?page=2' gives
            // '~/CloudStorageAccounts?page=2', and with no query the url comes back unchanged.
            return url + Request.QueryString;
        }

        protected RedirectResult RedirectWithQueryString(string url)
        {
            return Redirect(GetUrlWithQueryString(url));
        }

        protected RedirectResult RedirectWithQueryString(string url, object substitutes)
        {
            var routeValues = Request.Query.AsRouteValueDictionary(substitutes).ToDictionary();
            
            var queryString = new Dictionary<string, string>();

            // The keys come from a dictionary and are unique, so the Add calls below cannot hit a
            // duplicate key.
            foreach (var routeValue in routeValues)
            {
                queryString.Add(routeValue.Key, routeValue.Value.ToString());
            }

            // AddQueryString URL-encodes names and values, joins with '&' when url already has a
            // '?' and otherwise starts with '?'.
            url = QueryHelpers.AddQueryString(url, queryString);

            return Redirect(url);
        }

        protected RedirectToActionResult RedirectToActionWithQueryString(string actionName, string controllerName, object substitutes, string fragment)
        {
            var routeValues = Request.Query.AsRouteValueDictionary(substitutes);
            // The fragment is appended after '#' to the generated URL.
            return RedirectToAction(actionName, controllerName, routeValues, fragment);
        }

        protected RedirectToActionResult RedirectToActionWithQueryString(string actionName, object substitutes)
        {
            var routeValues = Request.Query.AsRouteValueDictionary(substitutes);
            return RedirectToAction(actionName, routeValues);
        }

        protected void UpdateNavigationBreadCrumb(user user)
        {
            // KeyToAdjust names the sitemap node whose text and link are replaced for this
            // request; the relative './Users/Details/{id}' link is resolved by the browser against
            // the current page, unlike the Url.Action links in the other overloads.
            var nodeAdjuster = new NavigationNodeAdjuster(Request.HttpContext)
            {
                KeyToAdjust = "User",
                AdjustedText = user.UserName,
                AdjustedUrl = $"./Users/Details/{user.UserId}",
                ViewFilterName = "breadcrumbs"
            };

            // AddToContext stores the adjuster on the HttpContext, where the navigation rendering
            // picks it up later in the same request.
            nodeAdjuster.AddToContext();
        }

        protected void UpdateNavigationBreadCrumb(role role)
        {
            var nodeAdjuster = new NavigationNodeAdjuster(Request.HttpContext)
            {
                KeyToAdjust = "Role",
                AdjustedText = role.RoleName,
                AdjustedUrl = $"./Roles/Details/{role.RoleId}",
                ViewFilterName = "breadcrumbs"
            };

            nodeAdjuster.AddToContext();
        }

        protected void UpdateNavigationBreadCrumb(agent agent)
        {
            // Adjusts two nodes: 'Agent' gets the friendly name and the details link, while
            // 'AgentDevices' keeps its sitemap text but links to the devices tab of that page.
            UpdateNavigationBreadCrumb(agent, "Agent", agent.FriendlyName);
            UpdateNavigationBreadCrumb(agent, "AgentDevices");
        }

        protected void UpdateNavigationBreadCrumb(IHtmlHelper<JobLogViewModel> htmlHelper, JobLogViewModel viewModel)
        {
            var startWriter = new StringWriter();
            // DisplayFor renders the start time through the MVC display templates, so the
            // breadcrumb matches the views' formatting; writing with HtmlEncoder.Default yields
            // that HTML as a string.
            htmlHelper.DisplayFor(model => viewModel.StartDateTime).WriteTo(startWriter, HtmlEncoder.Default);
            var start = startWriter.ToString();

            // No AdjustedUrl is set, so only the text changes; job 'Nightly' gives 'Nightly - '
            // followed by the rendered start time.
            var nodeAdjuster = new NavigationNodeAdjuster(Request.HttpContext)
            {
                KeyToAdjust = "AgentJobLog",
                AdjustedText = $"{viewModel.JobName} - {start}",
                ViewFilterName = "breadcrumbs"
            };

            nodeAdjuster.AddToContext();
        }

        protected void UpdateNavigationBreadCrumb(agent_network_devices agentNetworkDevice)
        {
            var nodeAdjuster = new NavigationNodeAdjuster(Request.HttpContext)
            {
                KeyToAdjust = "AgentNetworkDevice",
                AdjustedText = agentNetworkDevice.Name,
                AdjustedUrl = Url.Action("NetworkDeviceDetails", ControllerExtensions.ShortControllerName<AgentsController>(), new { id = agentNetworkDevice.AgentNetworkDeviceId }),
                ViewFilterName = "breadcrumbs"
            };

            nodeAdjuster.AddToContext();
        }

        protected void UpdateNavigationBreadCrumb(agent_xsp_devices agentCloudDevice)
        {
            var nodeAdjuster = new NavigationNodeAdjuster(Request.HttpContext)
            {
                KeyToAdjust = "AgentCloudDevice",
                AdjustedText = agentCloudDevice.Name,
                AdjustedUrl = Url.Action("CloudDeviceDetails", ControllerExtensions.ShortControllerName<AgentsController>(), new { id = agentCloudDevice.AgentXspDeviceId }),
                ViewFilterName = "breadcrumbs"
            };

            nodeAdjuster.AddToContext();
        }

        protected void UpdateNavigationBreadCrumb(storage_server storageServer)
        {
            var nodeAdjuster = new NavigationNodeAdjuster(Request.HttpContext)
            {
                KeyToAdjust = "StorageServer",
                AdjustedText = storageServer.ServerAddress,
                AdjustedUrl = Url.Action("Details", "StorageServers", new { id = storageServer.StorageServerId }),
                ViewFilterName = "breadcrumbs"
            };

            nodeAdjuster.AddToContext();
        }

        protected void UpdateNavigationBreadCrumb(ManagementServer.Service.BLL.Models.StorageServerGroup storageServerGroup)
        {
            var nodeAdjuster = new NavigationNodeAdjuster(Request.HttpContext)
            {
                KeyToAdjust = "StorageServerGroup",
                AdjustedText = storageServerGroup.Name,
                AdjustedUrl = Url.Action("GroupDetails", ControllerExtensions.ShortControllerName<StorageServerController>(), new { id = storageServerGroup.GroupId }),
                ViewFilterName = "breadcrumbs"
            };

            nodeAdjuster.AddToContext();
        }

        protected void UpdateNavigationBreadCrumb(cloud_storage_account cloudStorageAccount)
        {
            var nodeAdjuster = new NavigationNodeAdjuster(Request.HttpContext)
            {
                KeyToAdjust = "CloudStorageAccount",
                AdjustedText = cloudStorageAccount.Username,
                AdjustedUrl = Url.Action("Details", "CloudStorageAccounts", new { id = cloudStorageAccount.CloudStorageAccountId }),
                ViewFilterName = "breadcrumbs"
            };

            nodeAdjuster.AddToContext();
        }

        /// <summary>
        /// Used by the agent overload: links the node to the agent's Details page and replaces its
        /// text with title.
        /// </summary>
        private void UpdateNavigationBreadCrumb(agent agent, string siteMapNodeKey, string title)
        {
            var nodeAdjuster = new NavigationNodeAdjuster(Request.HttpContext)
            {
                KeyToAdjust = siteMapNodeKey,
                AdjustedText = title,
                AdjustedUrl = Url.Action("Details", ControllerExtensions.ShortControllerName<AgentsController>(), new { id = agent.AgentId }),
                ViewFilterName = "breadcrumbs"
            };

            nodeAdjuster.AddToContext();
        }

        private void UpdateNavigationBreadCrumb(agent agent, string siteMapNodeKey)
        {
            var nodeAdjuster = new NavigationNodeAdjuster(Request.HttpContext)
            {
                KeyToAdjust = siteMapNodeKey,
                AdjustedUrl = Url.Action("Details", ControllerExtensions.ShortControllerName<AgentsController>(), new { id = agent.AgentId }, null, null, "DevicesTab"),
                ViewFilterName = "breadcrumbs"
            };

            nodeAdjuster.AddToContext();
        }
    }

}
