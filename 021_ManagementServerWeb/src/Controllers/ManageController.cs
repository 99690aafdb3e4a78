/*
 * Handles the signed-in user's own account pages: renaming, password change, time zone preference,
 * and downloading a backup client setup installer preconfigured for their group. Each action finds
 * the user through User.Identity.Name, so the rename and password actions refresh the sign-in
 * afterwards to keep that name and its claims current. Group access comes from the user repository
 * as an unexecuted query, which Index and the download action extend with installers before
 * deciding what to show. Both time zone actions call PopulateViewModel so the dropdown lists are
 * refilled on every render.
 */
namespace ManagementServer.Web.Controllers
{
    using System.Data.Entity;
    using System.Linq;
    using Database.Model;
    using EFProviders.Security;
    using ManagementServer.Service.BLL.Repository;
    using ManagementServer.Service.Library;
    using ManagementServer.Web.Common.Models;
    using ManagementServer.Web.Common.Models.Account;
    using ManagementServer.Web.Common.Models.Users;
    using ManagementServer.Web.Repositories;
    using Microsoft.AspNetCore.Identity;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.Extensions.Logging;
    using System;
    using System.Threading.Tasks;

    using Encryption;
    using ManagementServer.Web.ApiEndpoints.BackupClientSetupInstallers.Download;
    using ManagementServer.Web.Exceptions;
    using ManagementServer.Web.Filters;
    using ManagementServer.Web.Security;
    using System.Web;

    /// <summary>
    /// The redirecting authorization attribute on the class covers every action here;
    /// ChangeUserName adds an edit-users permission on top of it.
    /// </summary>
    [AuthorizeRedirect]
    public class ManageController : BaseController
    {
        /// <summary>
        /// Used directly for the user rename and the time zone preference row, while the other data
        /// goes through the repositories and the service helper.
        /// </summary>
        private readonly ManagementServerDatabase context;

        private readonly UserRepository userRepository;

        private readonly ManagementServiceHelper managementServiceHelper;

        private readonly SignInManager<ApplicationUser> applicationSignInManager;

        private readonly UserManager<ApplicationUser> applicationUserManager;

        private readonly ILogger<ManageController> logger;

        private readonly BackupClientSetupInstallersRepository backupClientSetupInstallersRepository;
        private readonly ApplicationSettingsRepository applicationSettingsRepository;

        public ManageController(ManagementServerDatabase context, UserRepository userRepository, ManagementServiceHelper managementServiceHelper, SignInManager<ApplicationUser> applicationSignInManager, UserManager<ApplicationUser> applicationUserManager, ILogger<ManageController> logger, BackupClientSetupInstallersRepository backupClientSetupInstallersRepository, ApplicationSettingsRepository applicationSettingsRepository)
        {
            this.context = context;
            this.userRepository = userRepository;
            this.managementServiceHelper = managementServiceHelper;
            this.applicationSignInManager = applicationSignInManager;
            this.applicationUserManager = applicationUserManager;
            this.logger = logger;
            this.backupClientSetupInstallersRepository = backupClientSetupInstallersRepository;
            this.applicationSettingsRepository = applicationSettingsRepository;
        }

        public ActionResult Index()
        {
            // Include loads each group's installers; the flag lets the view offer the download
            // only when at least one accessible group has an installer, the same test
            // DownloadCustomizedBackupClientSetupInstaller makes first.
            var accessibleGroups = AccessibleGroups().Include(x => x.BackupClientSetupInstallers);
            ViewBag.ShowBackupSetupInstaller = accessibleGroups.Any(x => x.BackupClientSetupInstallers.Any());
            return this.View();
        }

        [HttpGet]
        [ActionName("ChangeUserName")]
        [ModelStateToTempData]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.EditUsers)]
        public async Task<ActionResult> ChangeUserNameAsync([FromQuery]ChangeUserNameModel changeUserNameModel)
        {
            // Invalid query input goes to the generic error page with status 400 instead of
            // re-rendering a form.
            if (!this.ModelState.IsValid)
            {
                return this.RedirectToAction(
                    "Error",
                    "Home",
                    new { statusCode = 400 });
            }

            var currentUserName = this.User.Identity.Name;
            // The row is found by the name in the current identity; if no row matches,
            // UserNotFoundException is thrown rather than renaming nothing.
            var currentUser = this.context.users.SingleOrDefault(x => x.UserName == currentUserName);
            if (currentUser == null)
            {
                throw new UserNotFoundException(currentUserName);
            }

            currentUser.UserName = changeUserNameModel.NewUserName;
            this.context.SaveChanges();

            // Recreate user claims
            var user = await this.applicationUserManager.FindByNameAsync(changeUserNameModel.NewUserName);
            // Without refreshing the sign-in, User.Identity.Name would keep the old name and the
            // lookup by name above would find no row on the next request.
            await this.applicationSignInManager.RefreshSignInAsync(user);

            // The trailing slash makes the base a directory, so a relative ReturnUrl resolves
            // beneath PathBase instead of replacing its last segment.
            var appUrl = new Uri(string.Format("{0}://{1}{2}/", this.Request.Scheme, this.Request.Host, this.Request.PathBase));
            var returnUrl = new Uri(appUrl, changeUserNameModel.ReturnUrl);

            // Example: ReturnUrl "Users?page=2" resolves under the base, its query becomes
            // "page=2&NotifyUserUpdatedSuccessfully=true", MakeRelativeUri strips the base off
            // again, and the "~/" prefix turns the result into an app-relative path for
            // LocalRedirect.
            var builder = new UriBuilder(returnUrl);
            var query = HttpUtility.ParseQueryString(builder.Query);
            query.Add("NotifyUserUpdatedSuccessfully", "true");
            builder.Query = query.ToString();
            var relativeReturnUrl = appUrl.MakeRelativeUri(builder.Uri);

            var redirectToReturnUrl = string.Format("~/{0}", relativeReturnUrl);

            return this.LocalRedirect(redirectToReturnUrl);
        }

        public ActionResult ChangePassword()
        {
            return View(new ChangePasswordViewModel());
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult ChangePassword(ChangePasswordViewModel model)
        {
            if (!this.ModelState.IsValid)
            {
                return View(model);
            }

            var username = this.User.Identity.Name;
            // Both passwords go through EncryptionUtility.Encrypt before reaching the management
            // service helper, whose result reports success or a list of errors.
            var result = this.managementServiceHelper.ChangeUserPassword(username, EncryptionUtility.Encrypt(model.OldPassword), EncryptionUtility.Encrypt(model.NewPassword));
            if (result.Succeeded)
            {
                // The sign-in is refreshed only when the identity store still finds the user; in
                // either case a successful change moves on to the success page.
                var user = this.applicationUserManager.FindByNameAsync(username).Result;
                if (user != null)
                {
                    this.applicationSignInManager.RefreshSignInAsync(user).Wait();
                }

                return RedirectToActionWithQueryString("ChangePasswordSuccess");
            }

            foreach (var error in result.Errors)
            {
                // An empty key makes each service error a model-level error, shown in the form's
                // summary rather than beside a field.
                this.ModelState.AddModelError(string.Empty, error.Description);
            }

            return View(model);
        }

        public ActionResult ChangePasswordSuccess()
        {
            return View();
        }

        public ActionResult DownloadCustomizedBackupClientSetupInstaller()
        {
            // Decision path: if no accessible group has an installer, go back to Index; if there
            // is more than one accessible group, go to the agents and groups page, even if only
            // one has installers; if one group has exactly one installer, send the customized
            // file; if it has two or more, open that group's installer section. Any, Count and
            // Single each run their own query.
            var accessibleGroups = AccessibleGroups().Include(x => x.BackupClientSetupInstallers);
            var showBackupSetupInstaller = accessibleGroups.Any(x => x.BackupClientSetupInstallers.Any());
            if (!showBackupSetupInstaller)
            {
                return this.RedirectToAction("Index");
            }

            if (accessibleGroups.Count() > 1)
            {
                return this.RedirectWithQueryString("~/AgentsAndGroups");
            }

            var group = accessibleGroups.Single();
            var backupClientSetupInstallers = group.BackupClientSetupInstallers;
            if (backupClientSetupInstallers.Count == 1)
            {
                var url = this.applicationSettingsRepository.GetManagementServerUrl();

                var backupClientSetupInstaller = backupClientSetupInstallers.Single();
                // The stored installer is fetched by its GUID and customized with this group's id
                // as the default group and the configured management server URL. It is then sent
                // under the installer's own name as a portable executable.
                var customizedBackupClientSetupInstaller = backupClientSetupInstallersRepository.GetFile(
                    backupClientSetupInstaller.BackupClientSetupInstallerGuid,
                    new BackupClientSetupInstallerConfiguration
                    { ManagementServerDefaultGroupId = group.GroupId, ManagementServerUrl = url });
                return this.File(customizedBackupClientSetupInstaller.ExecutableBinaryContent, "application/vnd.microsoft.portable-executable", customizedBackupClientSetupInstaller.Name);
            }

            return RedirectWithQueryString($"~/Groups/{group.GroupId}#BackupClientSetupInstallers");
        }

        public ActionResult ChangeTimeZone()
        {
            var model = new ChangeTimeZoneViewModel();
            var username = this.User.Identity.Name;
            var user = this.userRepository.Get(username);
            var existingUserPreferences = this.userRepository.GetUserPreferences(user.UserId);
            // A missing preference row and an empty stored zone both mean automatic detection,
            // which is how the POST action saves that choice (as null).
            if (existingUserPreferences == null || string.IsNullOrEmpty(existingUserPreferences.TimeZone))
            {
                model.AutomaticallyDetect = true;
            }
            else
            {
                model.TimeZone = existingUserPreferences.TimeZone;
            }

            this.PopulateViewModel(model);

            return View(model);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult ChangeTimeZone(ChangeTimeZoneViewModel model)
        {
            // The lists are rebuilt before the validity check so an invalid form re-renders with
            // its dropdowns filled.
            this.PopulateViewModel(model);
            if (!this.ModelState.IsValid)
            {
                return View(model);
            }

            var username = this.User.Identity.Name;
            var user = this.userRepository.Get(username);

            var existingUserPreferences = this.context.user_preferences.SingleOrDefault(x => x.user.UserName == username);

            // The first save for a user creates the preference row and later saves update it;
            // SingleOrDefault throws if more than one row matches the user name.
            if (existingUserPreferences == null)
            {
                existingUserPreferences = new user_preference
                { UserId = user.UserId };
                this.context.user_preferences.Add(existingUserPreferences);
            }

            if (model.AutomaticallyDetect)
            {
                existingUserPreferences.TimeZone = null;
            }
            else
            {
                existingUserPreferences.TimeZone = model.TimeZone;
            }

            this.context.SaveChanges();
            // The view is returned directly, not redirected, so this flag can show a saved notice
            // on the same render.
            model.NotifySettingsSaved = true;

            return View(model);
        }

        public ActionResult ChangeLanguage()
        {
            return View();
        }

        private void PopulateViewModel(ChangeTimeZoneViewModel viewModel)
        {
            var countriesRepository = new CountriesRepository();
            var timeZonesRepository = new TimeZonesRepository();

            var countriesList = countriesRepository.GetCountries();
            // Countries and time zones come as key/value pairs: the key is the submitted value,
            // the value is the shown text, and the model's current choice is preselected.
            viewModel.Countries = new SelectList(countriesList, "Key", "Value", viewModel.Country);

            // Time zones are listed only for the selected country and are evaluated at a fixed
            // reference date rather than the current time.
            var timeZonesList = timeZonesRepository.GetTimeZones(viewModel.Country, new DateTimeOffset(new DateTime(2012, 1, 1)));
            viewModel.TimeZones = new SelectList(timeZonesList, "Key", "Value", viewModel.TimeZone);
        }

        /// <summary>
        /// Returns the query unexecuted so callers can add Include and further operators before it
        /// reaches the database.
        /// </summary>
        private IQueryable<group> AccessibleGroups()
        {
            var username = this.User.Identity.Name;
            return userRepository.AccessibleGroups(username);
        }
    }
}
