/*
 * Serves billing pages for a storage server group: a landing page, a billing details view, a
 * history view and a form for creating an invoice. Each per-group action follows the same steps:
 * load the storage server, return 404 if there is none, return 401 if the current user cannot
 * access the requested group on that server, load the group (404 if missing), and map it with
 * AutoMapper into the view model its page needs. The invoice form also gets a default billing
 * period from the injected clock.
 */
using System;
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Models.StorageServer;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using Microsoft.AspNetCore.Mvc;
using ManagementServer.Web.Common.Models.Billing;
using StorageServerGroupBillingDetailsViewModel = ManagementServer.Web.Models.Billing.StorageServerGroupBillingDetailsViewModel;

namespace ManagementServer.Web.Controllers
{
    /// <summary>
    /// Inherits Controller directly, not BaseController, so the query-string and breadcrumb helpers
    /// aren't available here.
    /// </summary>
    public class BillingController : Controller
    {
        private readonly IMapper mapper;
        private readonly UserService userService;
        private readonly IStorageServerRepository storageServerRepository;
        private readonly StorageServerGroupRepository storageServerGroupRepository;
        /// <summary>
        /// Source of the current UTC time for the invoice defaults, read through an interface
        /// rather than from DateTime directly.
        /// </summary>
        private readonly IDateTimeProvider dateTimeProvider;

        public BillingController(IMapper mapper,
                                         UserService userService,
                                         IStorageServerRepository storageServerRepository,
                                         StorageServerGroupRepository storageServerGroupRepository,
                                         IDateTimeProvider dateTimeProvider)
        {
            this.mapper = mapper;
            this.userService = userService;
            this.storageServerRepository = storageServerRepository;
            this.storageServerGroupRepository = storageServerGroupRepository;
            this.dateTimeProvider = dateTimeProvider;
        }

        [AuthorizeRedirect(Roles = "ViewStorageServers")]
        public ActionResult Index()
        {
            return View();
        }

        [AuthorizeRedirect(Roles = "ViewStorageServers")]
        public ActionResult Details(long id)
        {
            // GetStorageServer takes no id, so every group check is made against that one server's
            // id.
            var storageServer = storageServerRepository.GetStorageServer();

            if (storageServer == null)
            {
                return NotFound();
            }

            // The access check runs before the group is loaded, so its result decides the response
            // before the group's existence is known.
            if (!userService.IsStorageServerGroupAccessible(storageServer.StorageServerId, id))
            {
                return Unauthorized();
            }

            var group = storageServerGroupRepository.GetGroup(id);

            if (group == null)
            {
                return NotFound();
            }

            // The alias at the top of the file selects the Web.Models.Billing version of
            // StorageServerGroupBillingDetailsViewModel for this mapping.
            var viewModel = mapper.Map<ManagementServer.Service.BLL.Models.StorageServerGroup, StorageServerGroupBillingDetailsViewModel>(group);

            return View(viewModel);
        }

        [AuthorizeRedirect(Roles = "ViewStorageServers")]
        public ActionResult History(long id)
        {
            var storageServer = storageServerRepository.GetStorageServer();

            if (storageServer == null)
            {
                return NotFound();
            }

            if (!userService.IsStorageServerGroupAccessible(storageServer.StorageServerId, id))
            {
                return Unauthorized();
            }

            var group = storageServerGroupRepository.GetGroup(id);

            if (group == null)
            {
                return NotFound();
            }

            // History reuses the storage server group view model rather than a billing-specific
            // one.
            var viewModel = mapper.Map<ManagementServer.Service.BLL.Models.StorageServerGroup, ViewStorageServerGroupViewModel>(group);

            return View(viewModel);
        }

        [AuthorizeRedirect(Roles = "EditStorageServers")]
        public ActionResult CreateInvoice(long id)
        {
            var storageServer = storageServerRepository.GetStorageServer();

            if (storageServer == null)
            {
                return NotFound();
            }

            if (!userService.IsStorageServerGroupAccessible(storageServer.StorageServerId, id))
            {
                return Unauthorized();
            }

            var group = storageServerGroupRepository.GetGroup(id);

            if (group == null)
            {
                return NotFound();
            }

            var viewModel = mapper.Map<ManagementServer.Service.BLL.Models.StorageServerGroup, CreateInvoiceViewModel>(group);

            var now = dateTimeProvider.UtcNow;

            // The default period is the month ending at today's UTC midnight: at 10:30 UTC on the
            // 15th, start is 00:00 on the 15th of the previous month and end is 00:00 on the 15th.
            // AddMonths clamps to the last valid day, so on the 31st after a 30-day month the
            // start falls on the 30th.
            viewModel.BillingPeriodStartDate = now.Date.AddMonths(-1);
            viewModel.BillingPeriodEndDate = now.Date;

            return View(viewModel);
        }
    }
}
