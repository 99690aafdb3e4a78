using ManagementServer.Web.Filters;
using ManagementServer.Web.Security;
using Microsoft.AspNetCore.Mvc;

namespace ManagementServer.Web.Controllers
{
    /// <summary>
    /// The dashboard page users with ViewDashboard land on after signing in: agent and job totals
    /// that the page reads from the management hub (/signalr) and keeps current from the hub's
    /// updates.
    /// </summary>
    [PerSessionAuthorize]
    [AuthorizeRedirect(Roles = ManagementServer.Common.PermissionConstants.ViewDashboard)]
    public class DashboardController : Controller
    {
        public IActionResult Index()
        {
            ViewBag.Title = "Dashboard";
            return View();
        }
    }
}
