/*
 * Serves an invoice list page and a single-invoice page, each limited to users in the
 * ViewStorageServers role by the AuthorizeRedirect attribute; both actions load no data and render
 * their default view without a model.
 */
using ManagementServer.Service.BLL.Services;
using ManagementServer.Web.Common.Constants;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Filters;
using ManagementServer.Web.Security;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;

namespace ManagementServer.Web.Controllers
{
    public class InvoiceController : Microsoft.AspNetCore.Mvc.Controller
    {
        // GET: Invoice
        [AuthorizeRedirect(Roles = "ViewStorageServers")]
        public ActionResult Index()
        {
            return View();
        }

        // GET: Invoice/5
        [AuthorizeRedirect(Roles = "ViewStorageServers")]
        public ActionResult Details(long id)
        {
            return View();
        }
    }
}
