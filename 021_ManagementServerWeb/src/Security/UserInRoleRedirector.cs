/*
 * Decides where to send a user after sign-in. GetRedirectResult loads the user from both the
 * identity user manager and the user repository. Unknown identities are signed out and sent to the
 * cookie login path. Users who must set a password go to ChangePassword. Otherwise a local
 * ReturnUrl wins. Without one, the first matching View role in a fixed order picks the landing
 * controller, and ManageController is the fallback. Route redirects keep the incoming query
 * parameters by merging them into the route values.
 */
using ManagementServer.EFProviders.Security;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Services.BLL.Services;
using ManagementServer.Web.Controllers;
using ManagementServer.Web.Extensions;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;

namespace ManagementServer.Web.Security
{
    public class UserInRoleRedirector
    {
        private readonly IHttpContextAccessor httpContextAccessor;
        private readonly IOptionsMonitor<CookieAuthenticationOptions> cookieAuthenticationOptionsMonitor;
        private readonly ICloudStorageAccountService cloudStorageAccountService;
        private readonly UserRepository userRepository;
        private readonly SignInManager<ApplicationUser> applicationSignInManager;
        private readonly IConfiguration configuration;
        private readonly UserManager<ApplicationUser> applicationUserManager;

        public UserInRoleRedirector(IHttpContextAccessor httpContextAccessor, IOptionsMonitor<CookieAuthenticationOptions> cookieAuthenticationOptionsMonitor, UserManager<ApplicationUser> applicationUserManager, ICloudStorageAccountService cloudStorageAccountService, UserRepository userRepository, SignInManager<ApplicationUser> applicationSignInManager, IConfiguration configuration)
        {
            this.httpContextAccessor = httpContextAccessor;
            this.cookieAuthenticationOptionsMonitor = cookieAuthenticationOptionsMonitor;
            this.applicationUserManager = applicationUserManager;
            this.cloudStorageAccountService = cloudStorageAccountService;
            this.userRepository = userRepository;
            this.applicationSignInManager = applicationSignInManager;
            this.configuration = configuration;
        }

        internal ActionResult GetRedirectResult(string userName, HttpRequest request, string returnUrl = null)
        {
            // An explicit returnUrl takes precedence over the ReturnUrl query parameter. When
            // neither is present, returnUrl becomes an empty string.
            if (string.IsNullOrEmpty(returnUrl))
            {
                returnUrl = request.Query["ReturnUrl"].ToString();
            }

            ApplicationUser identityUser = applicationUserManager.FindByNameAsync(userName).Result;
            if (identityUser == null)
            {
                applicationSignInManager.SignOutAsync().Wait();
                // PathBase is prefixed because LoginPath is relative to the app. For example,
                // PathBase /mgmt with LoginPath /Account/Login gives /mgmt/Account/Login.
                // CurrentValue reads the latest cookie options on each call.
                var url = $"{request.PathBase}{cookieAuthenticationOptionsMonitor.CurrentValue.LoginPath}";
                return new RedirectResult(url);
            }

            Route route;
            var user = userRepository.Get(userName);

            // User needs to change Password
            if (user.RequireSetPasswordOnFirstLogin)
            {
                route = GetRoute<ManageController>();
                // Route defaults to Index, and this is the only branch that changes the action.
                route.ActionName = nameof(ManageController.ChangePassword);
            }
            else
            { 
                // ReturnUrl has Priority
                if (returnUrl.IsLocalUrl(request) && !returnUrl.ToLower().Contains(ControllerExtensions.ShortControllerName<AccountController>().ToLower() + "/" + nameof(AccountController.LogOff).ToLower()))
                {
                    // This is reached only for a local ReturnUrl that does not contain, in any
                    // letter case, the AccountController short name followed by / and LogOff. A
                    // return link to the log-off action is therefore ignored. The current query
                    // collection is folded into the returned location.
                    var location = returnUrl.ToRedirectUrlWithCollapsedQueryString(request.Query, true);
                    return new RedirectResult(location);
                }

                // Route by permissions
                if (applicationUserManager.IsInRoleAsync(identityUser, "ViewDashboard").Result)
                {
                    // Roles are tested in this order, and the first match wins. For example, a
                    // user with both ViewJobHistory and ViewUsers lands on JobsController.
                    route = GetRoute<DashboardController>();
                }
                else if (applicationUserManager.IsInRoleAsync(identityUser, "ViewAgentsAndGroups").Result)
                {
                    // This branch and the Users, StorageServers and CloudStorageAccounts branches
                    // give the controller name as a literal string instead of deriving it from a
                    // controller type.
                    route = new Route("AgentsAndGroups");
                }
                else if (applicationUserManager.IsInRoleAsync(identityUser, "ViewJobHistory").Result)
                {
                    route = GetRoute<JobsController>();
                }
                else if (applicationUserManager.IsInRoleAsync(identityUser, "ViewUsers").Result)
                {
                    route = new Route("Users");
                }
                else if (applicationUserManager.IsInRoleAsync(identityUser, "ViewRoles").Result)
                {
                    route = GetRoute<RolesController>();
                }
                else if (applicationUserManager.IsInRoleAsync(identityUser, "ViewAlerts").Result)
                {
                    route = GetRoute<NotificationsController>();
                }
                else if (applicationUserManager.IsInRoleAsync(identityUser, "ViewSettings").Result)
                {
                    route = GetRoute<SettingsController>();
                }
                else if (applicationUserManager.IsInRoleAsync(identityUser, "ViewStorageServerGroups").Result)
                {
                    route = GetRoute<StorageServerController>();
                }
                else if (applicationUserManager.IsInRoleAsync(identityUser, "ViewStorageServers").Result)
                {
                    route = new Route("StorageServers");
                }
                else if (applicationUserManager.IsInRoleAsync(identityUser, "ViewCloudStorageAccounts").Result)
                {
                    route = new Route("CloudStorageAccounts");
                }
                else
                {
                    // A user with none of the listed roles lands on ManageController's Index.
                    route = GetRoute<ManageController>();
                }

      
            }

            // Every outcome except the login and ReturnUrl redirects ends here as a route redirect
            // that carries the request query.
            RouteValueDictionary routeValues = GetRoute(request.Query, route);
            return new RedirectToRouteResult(routeValues);
        }

        private RouteValueDictionary GetRoute(IQueryCollection queryString, Route route)
        {
            // Query keys are copied first, and controller and action are then overwritten, so
            // query keys with those names cannot change the target. All other keys stay as route
            // values and appear in the generated URL's query string.
            RouteValueDictionary routeValueDictionary = queryString.AsRouteValueDictionary();
            routeValueDictionary["controller"] = route.ControllerName;
            routeValueDictionary["action"] = route.ActionName;
            return routeValueDictionary;
        }

        private Route GetRoute<T>() where T : Controller
        {
            return new Route(ControllerExtensions.ShortControllerName<T>());
        }

        /// <summary>
        /// Mutable pair of controller and action names. Each new Route targets Index until
        /// ActionName is changed.
        /// </summary>
        private class Route
        {
            public Route(string controllerName = null)
            {
                this.ControllerName = controllerName;
                this.ActionName = "Index";
            }

            public string ControllerName
            {
                get; set;
            }

            public string ActionName
            {
                get; set;
            }
        }
    }
}
