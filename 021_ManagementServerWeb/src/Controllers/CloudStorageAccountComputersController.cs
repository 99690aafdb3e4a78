/*
 * Serves the confirm-and-delete pages for a computer registered under a cloud storage account.
 * Both actions first decide whose computer it is. They then load it through
 * ICloudStorageAccountService scoped to that user name and answer 404 when nothing comes back. The
 * POST then deletes it and returns to the accounts list with the current query string, or shows
 * the page again with errors.
 */
using AutoMapper;
using System;
using ManagementServer.Services.BLL.Services;
using ManagementServer.Web.Common.Models.CloudStorageAccountComputers;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.ExceptionHandling;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.Security;
using Microsoft.AspNetCore.Mvc;

namespace ManagementServer.Web.Controllers
{
    public class CloudStorageAccountComputersController : BaseController
    {
        private readonly IMapper mapper;
        private readonly IUserProvider userProvider;
        private readonly ICloudStorageAccountService cloudStorageAccountService;
        private readonly ExceptionToModelErrorHandler exceptionToModelErrorHandler;

        public CloudStorageAccountComputersController(IMapper mapper,
                                             IUserProvider userProvider,
                                             ICloudStorageAccountService cloudStorageAccountService,
                                             ExceptionToModelErrorHandler exceptionToModelErrorHandler)
        {
            this.mapper = mapper;
            this.userProvider = userProvider;
            this.cloudStorageAccountService = cloudStorageAccountService;
            this.exceptionToModelErrorHandler = exceptionToModelErrorHandler;
        }

        [AuthorizeRedirect(Roles = "EditCloudStorageAccounts")]
        public ActionResult Delete(long id)
        {
            // Lookups are scoped to the signed-in user by default; a user also in the
            // EditStorageServers role gets the owning user's name instead, so they can reach other
            // users' computers.
            var userName = userProvider.GetName();

            if (User.IsInRole("EditStorageServers"))
            {
                userName = cloudStorageAccountService.GetUserNameForCloudStorageAccountComputer(id);
            }

            var computer = cloudStorageAccountService.GetCloudStorageAccountComputer(userName, id);

            if (computer == null)
            {
                return NotFound();
            }

            var viewModel = mapper.Map<ManagementServer.Service.BLL.Models.CloudStorageAccountComputer, DeleteCloudStorageAccountComputerViewModel>(computer);

            return View(viewModel);
        }

        /// <summary>
        /// ActionName lets this POST answer the Delete route, since a second Delete(long) signature
        /// could not sit beside the GET action; the antiforgery check rejects posts without the
        /// form's token.
        /// </summary>
        [HttpPost, ActionName("Delete")]
        [AuthorizeRedirect(Roles = "EditCloudStorageAccounts")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(long id)
        {
            // Declared outside the try so the catch path can still map whatever was loaded before
            // the failure.
            ManagementServer.Service.BLL.Models.CloudStorageAccountComputer cloudStorageAccountComputer = null;
            try
            {
                var userName = userProvider.GetName();

                if (User.IsInRole("EditStorageServers"))
                {
                    userName = cloudStorageAccountService.GetUserNameForCloudStorageAccountComputer(id);
                }

                cloudStorageAccountComputer = cloudStorageAccountService.GetCloudStorageAccountComputer(userName, id);

                if (cloudStorageAccountComputer == null)
                {
                    return NotFound();
                }

                cloudStorageAccountService.DeleteCloudStorageAccountComputer(cloudStorageAccountComputer);

                // Carries the incoming query string over to the accounts list.
                return RedirectWithQueryString("~/CloudStorageAccounts");
            }
            catch (Exception e)
            {
                // Failures are written into ModelState instead of propagating, and the Delete view
                // is rendered again to show them.
                exceptionToModelErrorHandler.Handle(e, ModelState);
            }

            var viewModel = mapper.Map<ManagementServer.Service.BLL.Models.CloudStorageAccountComputer, DeleteCloudStorageAccountComputerViewModel>(cloudStorageAccountComputer);

            return View(viewModel);
        }
    }
}
