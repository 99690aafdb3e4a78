using ManagementServer.ApplicationUpdateServerClient;
using ManagementServer.Service.BLL.Factories;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Service.BLL.Services;
using ManagementServer.Web.Common.Constants;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Filters;
using ManagementServer.Web.Razor.Models;
using ErrorViewModel = ManagementServer.Web.Razor.Models.ErrorViewModel;
using ManagementServer.Web.Security;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using System;
using System.Collections.Generic;
using AutoMapper;
using Microsoft.Extensions.Logging;
using ManagementServer.Service.BLL.Models;

namespace ManagementServer.Web.Controllers
{
    /// <summary>
    /// MVC controller for the home, error, help, contact and about pages; the about page also reads
    /// and updates the cached product update details.
    /// </summary>
    public class HomeController : BaseController
    {
        private readonly UserInRoleRedirector userInRoleRedirector;
        private readonly ApplicationSettingsRepository applicationSettingsRepository;
        private readonly IMapper mapper;
        private readonly ILogger<HomeController> logger;
        private readonly IProductUpdateCacheFactory productUpdateCacheFactory;

        public HomeController(UserInRoleRedirector userInRoleRedirector,
            ApplicationSettingsRepository applicationSettingsRepository,
            IMapper mapper,
            ILogger<HomeController> logger,
            IProductUpdateCacheFactory productUpdateCacheFactory)
        {
            this.userInRoleRedirector = userInRoleRedirector;
            this.applicationSettingsRepository = applicationSettingsRepository;
            this.mapper = mapper;
            this.logger = logger;
            this.productUpdateCacheFactory = productUpdateCacheFactory;
        }

        public ActionResult Index()
        {
            string name = HttpContext.User.Identity.Name;
            // The redirect target is chosen from the signed-in user's name and roles, so this
            // action renders no view of its own.
            return userInRoleRedirector.GetRedirectResult(name, HttpContext.Request, null);
        }

        public IActionResult Blazor()
        {
            // Flags the shared host view so that it renders for a Blazor request rather than as a
            // normal MVC page.
            ViewData["IsBlazorRequest"] = true;

            return View("_Host");
        }

        /// <summary>
        /// Anonymous so that error pages still render for users who are not signed in, including
        /// after a 401 or 403.
        /// </summary>
        [AllowAnonymous]
        [ModelStateToTempData]
        public IActionResult Error(int? statusCode = null)
        {
            ViewBag.Title = "Unexpected error";

            var detailScreenViewModel = new ErrorViewModel
            {
                ErrorStatusCode = statusCode,
                RequestId = System.Diagnostics.Activity.Current?.Id ?? HttpContext.TraceIdentifier,
                ModelState = ModelState
            };

            // Retrieve the exception.
            var exceptionHandlerPathFeature = HttpContext.Features.Get<IExceptionHandlerPathFeature>();
            // The feature is only present when the exception handler re-executed the request, so
            // the message stays null for plain status-code errors.
            detailScreenViewModel.ErrorMessage = exceptionHandlerPathFeature?.Error?.Message;

            var statusCodeReExecuteFeature = HttpContext.Features.Get<IStatusCodeReExecuteFeature>();
            if (statusCodeReExecuteFeature != null)
            {
                // Rebuilds the URL that failed from its path base, path and query string, because
                // this action runs under the error route, not the original one.
                detailScreenViewModel.OriginalURL = statusCodeReExecuteFeature.OriginalPathBase
                                                     + statusCodeReExecuteFeature.OriginalPath
                                                     + statusCodeReExecuteFeature.OriginalQueryString;
            }

            detailScreenViewModel.Referer = HttpContext.Request.GetTypedHeaders().Referer;

            // Change the title if a status code is available.
            // Note, only shows the common codes: https://stackoverflow.com/questions/33126854/what-are-the-http-error-codes-list
            if (statusCode != null)
            {
                // Codes not listed here keep the generic "Unexpected error" title.
                switch (statusCode.Value)
                {
                    case 400:
                        ViewBag.Title = "Bad request";
                        break;
                    case 401:
                        ViewBag.Title = "Unauthorized";
                        break;
                    case 403:
                        ViewBag.Title = "Forbidden";
                        break;
                    case 404:
                        ViewBag.Title = "Page not found";
                        break;
                    case 500:
                        ViewBag.Title = "Internal server error";
                        break;
                }
            }

            return View(detailScreenViewModel);
        }

        [AllowAnonymous]
        public ActionResult Help()
        {
            return View();
        }

        [AllowAnonymous]
        public ActionResult About()
        {
            var model = new AboutViewModel();

            // Populate the view model if the user is authenticated.
            if (User.Identity.IsAuthenticated)
            {
                // Anonymous visitors get an empty model, so no update details are shown to them.
                ProductUpdateCache productUpdateCache = applicationSettingsRepository.GetProductUpdateCache();
                model = mapper.Map<ProductUpdateCache, AboutViewModel>(productUpdateCache);
            }

            return View(model);
        }

        [HttpPost]
        [AuthorizeRedirect(Roles = "ViewSettings")]
        [ValidateAntiForgeryToken]
        public ActionResult About(String checkForUpdatesButton, String remindMeLaterButton, String skipThisUpdateButton)
        {
            // This will be the model to redisplay.
            ProductUpdateCache productUpdateCache = applicationSettingsRepository.GetProductUpdateCache();
            // Starts from the stored cache so that the page can be redisplayed even when no update
            // check runs.
            AboutViewModel model = mapper.Map<ProductUpdateCache, AboutViewModel>(productUpdateCache);

            // Process the re-maind/skip actions, which only update the cache before continuing to re-check for updates.
            if (!String.IsNullOrEmpty(remindMeLaterButton) || !String.IsNullOrEmpty(skipThisUpdateButton))
            {
                // Remind takes priority if both buttons are posted, so only one of the two
                // settings is changed per request.
                if (!String.IsNullOrEmpty(remindMeLaterButton))
                {
                    // Do not check for product updates until after this date.
                    DateTime remindMeAfter = DateTime.UtcNow.AddDays(1);
                    applicationSettingsRepository.SetProductUpdateRemindMeAfter(remindMeAfter);

                    // Ensure a prompt is not displayed, as the save above will only occur if after the re-mind date.
                    model.ProductUpdateRemindMeAfter = remindMeAfter;
                    // Clears the skip version on the model so the redisplayed page does not show a
                    // stale skip state beside the new remind date.
                    model.ProductUpdateSkipVersion = null;
                }
                else if (!String.IsNullOrEmpty(skipThisUpdateButton))
                {
                    // Save the skipped version.
                    applicationSettingsRepository.SetProductUpdateSkipVersion(productUpdateCache.ProductUpdateVersion);

                    // Ensure a prompt is not displayed, as the save above will only occur if after the skipped version.
                    model.ProductUpdateSkipVersion = productUpdateCache.ProductUpdateVersion;
                    // Clears the remind date so that only the skip setting affects whether a
                    // prompt is shown.
                    model.ProductUpdateRemindMeAfter = null;
                }
            }

            // Returns before the update check, so a request with earlier model errors never
            // contacts the update service.
            if (!ModelState.IsValid)
            {
                return View(model);
            }

            // Clear the model state so that the user does not see errors when the page reloads.
            // Note, this must be done after the ModelState.IsValid check above, that depend on the model state.
            ModelState.Clear();

            // Display a prompt when a new product update is available.
            if (!String.IsNullOrEmpty(checkForUpdatesButton))
            {
                // Get the URL for the updates web service.
                ApplicationUpdateServerSettings applicationUpdateServerSettings = applicationSettingsRepository.GetApplicationUpdateServerSettings();

                // Built per request because the URL and the certificate setting come from stored
                // settings that can change between requests.
                var productUpdateService = new ProductUpdateService(productUpdateCacheFactory, mapper, applicationUpdateServerSettings.Url, applicationUpdateServerSettings.IgnoreSslCertificateErrors);
                try
                {
                    // Fetch the latest version for the web service, which will be the updated model to display.
                    ProductUpdateCache updatedProductUpdateCache = productUpdateService.GetLatestProductUpdate(applicationUpdateServerSettings.ProductUpdateReleaseChannels);
                    // Save the updated product update cache.
                    applicationSettingsRepository.SetProductUpdateCache(updatedProductUpdateCache);
                    // The view shows the freshly fetched cache only when both the fetch and the
                    // save succeed; on failure it keeps the model built above.
                    model = mapper.Map<ProductUpdateCache, AboutViewModel>(updatedProductUpdateCache);
                }
                catch (ApiException apiException)
                {
                    // Note, this will be a new instance to retain the same object reference used by the lambda expression.
                    var logParams = new Dictionary<String, Object>();
                    foreach (System.Collections.DictionaryEntry keyEntry in apiException.Data)
                    {
                        // Key and value are converted to strings, so a null value in the exception
                        // data throws here.
                        logParams.Add(keyEntry.Key.ToString(), keyEntry.Value.ToString());
                    }

                    logger.LogError(apiException.ToString(), logParams);

                    ModelState.AddModelError(String.Empty, apiException.Message);
                    // Each data entry becomes a model error under its own key, next to the general
                    // message added under the empty key.
                    logParams.ForEach(x => ModelState.AddModelError(x.Key, x.Value.ToString()));
                }
                catch (Exception exception)
                {
                    // Other failures are logged in full, but the user sees only a generic message.
                    logger.LogError(exception.ToString());

                    ModelState.AddModelError(String.Empty, "Failed to check for updates. Please try again later.");
                }
            }

            return View(model);
        }

        [AllowAnonymous]
        public ActionResult Contact()
        {
            return View();
        }
    }
}
