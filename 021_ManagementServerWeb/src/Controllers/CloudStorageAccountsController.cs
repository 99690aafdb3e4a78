/*
 * Serves the MVC pages for creating, viewing, editing, deleting and re-keying cloud storage
 * accounts, along with the flow that connects a device to an account. Each action starts from the
 * signed-in name given by the user provider. In many actions, a user with the EditStorageServers
 * role has that name replaced by the account owner's name, so the service lookup can find accounts
 * owned by others. Accounts come back as database entities, are mapped to business models through
 * MapOptions, and then to view models through the mapper. Device values from the query string pass
 * through CreateCloudStorageAccountViewModel, and a password can travel from Create or
 * EnterPassword to Connect through TempData.
 */
using System;
using System.Linq.Expressions;
using AutoMapper;
using FluentValidation.AspNetCore;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Service.BLL.Models;
using ManagementServer.Service.BLL.Models.CloudStorageAccounts;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Services.BLL.Services;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.ExceptionHandling;
using ManagementServer.Web.Security;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using CloudStorageAccount = ManagementServer.Service.BLL.Models.CloudStorageAccount;
// ReSharper disable UnusedMember.Global

namespace ManagementServer.Web.Controllers
{
    public class CloudStorageAccountsController : BaseController
    {
        /// <summary>
        /// Loads user records by name: the signed-in user's storage server group when building the
        /// create form, and the user record handed to UpdateCloudStorageAccount on Edit.
        /// </summary>
        private readonly UserRepository userRepository;
        private readonly IMapper mapper;
        private readonly IUserProvider userProvider;
        private readonly ICloudStorageAccountService cloudStorageAccountService;
        private readonly IStorageServerRepository storageServerRepository;
        private readonly CloudStorageAccountRepository cloudStorageAccountRepository;
        /// <summary>
        /// Turns exceptions caught in Create, Edit and DeleteConfirmed into ModelState errors, so
        /// the form is shown again instead of the request failing.
        /// </summary>
        private readonly ExceptionToModelErrorHandler exceptionToModelErrorHandler;

        public CloudStorageAccountsController(UserRepository userRepository, IMapper mapper, IUserProvider userProvider, ICloudStorageAccountService cloudStorageAccountService, IStorageServerRepository storageServerRepository, CloudStorageAccountRepository cloudStorageAccountRepository, ExceptionToModelErrorHandler exceptionToModelErrorHandler)
        {
            this.userRepository = userRepository;
            this.mapper = mapper;
            this.userProvider = userProvider;
            this.cloudStorageAccountService = cloudStorageAccountService;
            this.storageServerRepository = storageServerRepository;
            this.cloudStorageAccountRepository = cloudStorageAccountRepository;
            this.exceptionToModelErrorHandler = exceptionToModelErrorHandler;
        }

        /// <summary>
        /// Opens the create form with the license key from the query string already filled in; the
        /// storage server group and the form's lists are filled before rendering.
        /// </summary>
        [AuthorizeRedirect(Roles = "EditCloudStorageAccounts")]
        public ActionResult Create(string licenseKey)
        {
            var viewModel = new CreateCloudStorageAccountViewModel()
            {
                BackupClientLicenseKey = licenseKey
            };
            PopulateCreateCloudStorageAccountViewModel(viewModel);
            return View(viewModel);
        }

        /// <summary>
        /// Repopulates the derived fields before the validity check, so every return of
        /// View(viewModel), whether the input was valid or not, renders a complete form.
        /// </summary>
        [HttpPost]
        [AuthorizeRedirect(Roles = "EditCloudStorageAccounts")]
        [ValidateAntiForgeryToken]
        public ActionResult Create(CreateCloudStorageAccountViewModel viewModel, uint? hSDD, string deviceId)
        {
            try
            {
                PopulateCreateCloudStorageAccountViewModel(viewModel);
                if (ModelState.IsValid)
                {
                    var createUserName = this.userProvider.GetName();
                    var cloudStorageAccount = this.mapper.Map<CloudStorageAccount>(viewModel);

                    // The redirects below read cloudStorageAccount.CloudStorageAccountId after
                    // this call, so they depend on the id the object holds once the account has
                    // been added.
                    this.cloudStorageAccountService.AddCloudStorageAccount(cloudStorageAccount, createUserName);

                    var deviceConnection = new DeviceConnection
                    {
                            CloudStorageAccountDriverHandle = hSDD,
                            DeviceId = deviceId
                    };

                    // With a device handle and device id that DeviceConnection accepts, the user
                    // goes on to Connect, and the entered password travels in TempData so Connect
                    // can use it without asking again. Otherwise the user lands on Created, which
                    // shows the account but supplies no password.
                    if (deviceConnection.IsValid())
                    {
                        TempData["password"] = viewModel.Password;
                        return RedirectToActionWithQueryString("Connect", new { id = cloudStorageAccount.CloudStorageAccountId });
                    }

                    return RedirectToActionWithQueryString("Created", new { id = cloudStorageAccount.CloudStorageAccountId });
                }
            }
            catch (Exception exception)
            {
                // Any failure, whether from mapping or from the service, becomes a model error,
                // and the same form, already repopulated above, is shown again.
                this.exceptionToModelErrorHandler.Handle(exception, ModelState);
            }

            return View(viewModel);
        }

        /// <summary>
        /// Open to anonymous users. The id here is a storage server id, not an account id, and an
        /// unknown server gives 404.
        /// </summary>
        [HttpGet]
        [AllowAnonymous]
        public ActionResult TermsAndConditions(long id)
        {
            var viewModel = new TermsAndConditionsViewModel();

            var storageServer = this.storageServerRepository.GetStorageServer(id);
            if (storageServer == null)
                return NotFound();

            viewModel.TermsAndConditions = storageServer.TermsAndConditions;

            return View(viewModel);
        }

        /// <summary>
        /// Looks the account up under the signed-in name only, so an account owned by someone else
        /// gives 404 here, even for users with the EditStorageServers role.
        /// </summary>
        [HttpGet]
        [AuthorizeRedirect(Roles = "ViewCloudStorageAccounts")]
        public ActionResult Created(long id, uint? newDevice, uint? hSDD, string deviceId, uint? deviceType, string deviceName)
        {
            var createUserName = this.userProvider.GetName();
            var cloudStorageAccountModel = this.cloudStorageAccountService.GetCloudStorageAccount(createUserName, id);
            if (cloudStorageAccountModel == null)
                return NotFound();

            // Converts the database entity into the business model that both the mapper and
            // SerializeDeviceData work from.
            var cloudStorageAccount = mapper.MapOptions<cloud_storage_account, CloudStorageAccount>(cloudStorageAccountModel);
            // Ownership is set rather than compared, and no password prompt is requested; Password
            // keeps whatever value the mapping produced.
            cloudStorageAccount.UserOwnsDevice = true;
            cloudStorageAccount.RequireEnterPassword = false;

            var viewModel = CreateCloudStorageAccountViewModel(cloudStorageAccount, newDevice, hSDD, deviceId, deviceType, deviceName);

            return View(viewModel);
        }

        /// <summary>
        /// A POST to Created is routed here by ActionName. Because View() resolves the view from
        /// the action name, Refresh renders the Created view again with fresh data.
        /// </summary>
        [ActionName("Created")]
        [HttpPost]
        [AuthorizeRedirect(Roles = "ViewCloudStorageAccounts")]
        public ActionResult RefreshCreated(long id, uint? newDevice, uint? hSDD, string deviceId, uint? deviceType, string deviceName)
        {
            return Refresh(id, newDevice, hSDD, deviceId, deviceType, deviceName);
        }

        /// <summary>
        /// Final step of the create and enter-password flows: builds the view model with device
        /// data so the device can be linked to the account.
        /// </summary>
        [AuthorizeRedirect(Roles = "ViewCloudStorageAccounts")]
        public ActionResult Connect(long id, uint? newDevice, uint? hSDD, string deviceId, uint? deviceType, string deviceName)
        {
            var createUserName = this.userProvider.GetName();
            var cloudStorageAccountModel = this.cloudStorageAccountService.GetCloudStorageAccount(createUserName, id);
            if (cloudStorageAccountModel == null)
                return NotFound();

            var cloudStorageAccount = mapper.MapOptions<cloud_storage_account, CloudStorageAccount>(cloudStorageAccountModel);
            cloudStorageAccount.UserOwnsDevice = true;
            cloudStorageAccount.RequireEnterPassword = false;

            // Reading TempData marks the entry for removal, so reloading this page no longer finds
            // the password and falls back to SetPassword.
            var password = TempData["password"];
            if (password == null)
            {
                // The signed-in password is used only if it is valid for the account. Otherwise
                // the view is told to ask for one.
                SetPassword(createUserName, cloudStorageAccount);
            }

            // A password held in TempData is not checked against the account here, unlike in
            // SetPassword.
            if (password != null)
                cloudStorageAccount.Password = password.ToString();

            var viewModel = CreateCloudStorageAccountViewModel(cloudStorageAccount, newDevice, hSDD, deviceId, deviceType, deviceName);

            return View(viewModel);
        }

        /// <summary>
        /// Shows the password form only if the signed-in user can see the account; otherwise the
        /// result is 404.
        /// </summary>
        [AuthorizeRedirect(Roles = "ViewCloudStorageAccounts")]
        public ActionResult EnterPassword(long id)
        {
            var userName = this.userProvider.GetName();
            var cloudStorageAccountModel = this.cloudStorageAccountService.GetCloudStorageAccount(userName, id);
            if (cloudStorageAccountModel == null)
                return NotFound();

            var viewModel = new EnterPasswordCloudStorageAccountViewModel
            {
                    CloudStorageAccountId = cloudStorageAccountModel.CloudStorageAccountId
            };

            return View(viewModel);
        }

        /// <summary>
        /// After validation and the access check, the password is placed in TempData and the
        /// browser is redirected to Connect, which reads it. The password is not checked against
        /// the account at this step.
        /// </summary>
        [HttpPost]
        [AuthorizeRedirect(Roles = "ViewCloudStorageAccounts")]
        [ValidateAntiForgeryToken]
        public ActionResult EnterPassword(long id, EnterPasswordCloudStorageAccountViewModel viewModel)
        {
            if (!ModelState.IsValid)
                return View(viewModel);

            var userName = this.userProvider.GetName();
            var cloudStorageAccountModel = this.cloudStorageAccountService.GetCloudStorageAccount(userName, id);
            if (cloudStorageAccountModel == null)
                return NotFound();

            TempData["password"] = viewModel.Password;

            return RedirectToActionWithQueryString("Connect", new { id = cloudStorageAccountModel.CloudStorageAccountId });
        }

        /// <summary>
        /// The lookup uses the owner's name for EditStorageServers users, but ownership and
        /// password use the signed-in name. Example: user A viewing user B's account gets
        /// lookupUserName B and UserOwnsDevice false, and SetPassword then leaves the password
        /// unset.
        /// </summary>
        [AuthorizeRedirect(Roles = "ViewCloudStorageAccounts")]
        public ActionResult Details(long id, uint? newDevice, uint? hSDD, string deviceId, uint? deviceType, string deviceName)
        {
            var userName = this.userProvider.GetName();
            var lookupUserName = userName;

            // Users with this role may open any account, so the lookup switches to the owner's
            // name, found from the account id.
            if (User.IsInRole("EditStorageServers"))
            {
                lookupUserName = this.cloudStorageAccountService.GetUserNameForCloudStorageAccount(id);
            }

            var cloudStorageAccountModel = this.cloudStorageAccountService.GetCloudStorageAccount(lookupUserName, id);
            if (cloudStorageAccountModel == null)
                return NotFound();

            // Runs only after the null check, so the navigation trail never refers to an account
            // that was not found.
            UpdateNavigationBreadCrumb(cloudStorageAccountModel);

            var cloudStorageAccount = mapper.MapOptions<cloud_storage_account, CloudStorageAccount>(cloudStorageAccountModel);
            // True only when the signed-in name equals the owner's user name on the entity, that
            // is, when users view their own account.
            cloudStorageAccount.UserOwnsDevice = userName == cloudStorageAccountModel.User.UserName;

            SetPassword(userName, cloudStorageAccount);

            var viewModel = CreateCloudStorageAccountViewModel(cloudStorageAccount, newDevice, hSDD, deviceId, deviceType, deviceName);

            return View(viewModel);
        }

        [HttpPost]
        [ActionName("Details")]
        [AuthorizeRedirect(Roles = "ViewCloudStorageAccounts")]
        public ActionResult RefreshDetails(long id, uint? newDevice, uint? hSDD, string deviceId, uint? deviceType, string deviceName)
        {
            return Refresh(id, newDevice, hSDD, deviceId, deviceType, deviceName);
        }

        [AuthorizeRedirect(Roles = "EditCloudStorageAccounts")]
        public ActionResult Edit(long id)
        {
            var userName = this.userProvider.GetName();

            if (User.IsInRole("EditStorageServers"))
            {
                userName = this.cloudStorageAccountService.GetUserNameForCloudStorageAccount(id);
            }

            // Passes true as the third lookup argument, as Refresh does, and then loads the
            // storage server groups and storages that the edit form shows.
            var cloudStorageAccountModel = this.cloudStorageAccountService.GetCloudStorageAccount(userName, id, true);
            if (cloudStorageAccountModel == null)
                return NotFound();

            UpdateNavigationBreadCrumb(cloudStorageAccountModel);

            var cloudStorageAccount = mapper.MapOptions<cloud_storage_account, CloudStorageAccount>(cloudStorageAccountModel);
            var viewModel = mapper.Map<EditCloudStorageAccountViewModel>(cloudStorageAccount);

            viewModel.GetGroupsAndStoragesFromStorageServer(storageServerRepository);

            return View(viewModel);
        }

        /// <summary>
        /// Each path that returns the form calls GetGroupsAndStoragesFromStorageServer first, so
        /// the form shown again has its group and storage data.
        /// </summary>
        [HttpPost]
        [AuthorizeRedirect(Roles = "EditCloudStorageAccounts")]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(long id, EditCloudStorageAccountViewModel viewModel)
        {
            if (!ModelState.IsValid)
            {
                viewModel.GetGroupsAndStoragesFromStorageServer(storageServerRepository);
                return View(viewModel);
            }

            try
            {
                var userName = this.userProvider.GetName();

                // The user record is loaded before userName may be replaced below, so
                // UpdateCloudStorageAccount receives the signed-in user, not the account owner.
                var user = this.userRepository.Get(userName);

                if (User.IsInRole("EditStorageServers"))
                {
                    userName = this.cloudStorageAccountService.GetUserNameForCloudStorageAccount(id);
                }

                var cloudStorageAccount = this.cloudStorageAccountRepository.GetCloudStorageAccount(userName, id);
                // The posted Username and CloudStorageAccountId must match the stored account
                // found under the resolved name. A missing account or any mismatch throws, and the
                // catch turns that message into a model error on the form shown again.
                if ((cloudStorageAccount == null) || (cloudStorageAccount.Username != viewModel.Username) || (cloudStorageAccount.CloudStorageAccountId != viewModel.CloudStorageAccountId))
                {
                    throw new Exception("You do not have permission to update this cloud storage account.");
                }

                var cloudStorageAccountModel = mapper.Map<CloudStorageAccount>(viewModel);

                this.cloudStorageAccountService.UpdateCloudStorageAccount(user, cloudStorageAccountModel);

                return RedirectWithQueryString("~/CloudStorageAccounts");
            }
            catch (Exception exception)
            {
                this.exceptionToModelErrorHandler.Handle(exception, ModelState);
            }

            viewModel.GetGroupsAndStoragesFromStorageServer(storageServerRepository);

            return View(viewModel);
        }

        /// <summary>
        /// Uses the same owner lookup and 404 rule as the other actions, and maps the entity to the
        /// business model before building the password form's view model.
        /// </summary>
        [AuthorizeRedirect(Roles = "EditCloudStorageAccounts")]
        public ActionResult ChangePassword(long id)
        {
            var userName = this.userProvider.GetName();

            if (User.IsInRole("EditStorageServers"))
            {
                userName = this.cloudStorageAccountService.GetUserNameForCloudStorageAccount(id);
            }

            var cloudStorageAccountModel = this.cloudStorageAccountService.GetCloudStorageAccount(userName, id);
            if (cloudStorageAccountModel == null)
                return NotFound();

            var cloudStorageAccountBLL = mapper.MapOptions<cloud_storage_account, CloudStorageAccount>(cloudStorageAccountModel);

            var viewModel = mapper.Map<ChangeCloudStorageAccountPasswordViewModel>(cloudStorageAccountBLL);

            return View(viewModel);
        }

        [HttpPost]
        [AuthorizeRedirect(Roles = "EditCloudStorageAccounts")]
        [ValidateAntiForgeryToken]
        public ActionResult ChangePassword(long id, ChangeCloudStorageAccountPasswordViewModel viewModel)
        {
            // A validation failure returns before any lookup, so the form is shown again without
            // checking that the account exists.
            if (!ModelState.IsValid)
                return View(viewModel);

            var userName = this.userProvider.GetName();

            if (User.IsInRole("EditStorageServers"))
            {
                userName = this.cloudStorageAccountService.GetUserNameForCloudStorageAccount(id);
            }

            var cloudStorageAccountModel = this.cloudStorageAccountService.GetCloudStorageAccount(userName, id);
            if (cloudStorageAccountModel == null)
                return NotFound();

            // The entity found by the route id decides which account gets the new password; only
            // NewPassword comes from the form.
            this.cloudStorageAccountService.ChangePassword(cloudStorageAccountModel, viewModel.NewPassword);

            return RedirectToActionWithQueryString("ChangePasswordSuccess", new { id = cloudStorageAccountModel.CloudStorageAccountId });
        }

        /// <summary>
        /// Renders a confirmation view with no model. The lookup runs only so that an account the
        /// user cannot see gives 404.
        /// </summary>
        [AuthorizeRedirect(Roles = "ViewCloudStorageAccounts")]
        public ActionResult ChangePasswordSuccess(long id)
        {
            var userName = this.userProvider.GetName();
            if (User.IsInRole("EditStorageServers"))
            {
                userName = this.cloudStorageAccountService.GetUserNameForCloudStorageAccount(id);
            }

            var cloudStorageAccount = this.cloudStorageAccountService.GetCloudStorageAccount(userName, id);
            if (cloudStorageAccount == null)
                return NotFound();

            return View();
        }

        [AuthorizeRedirect(Roles = "EditCloudStorageAccounts")]
        public ActionResult ChangeLicenseKey(long id)
        {
            var userName = this.userProvider.GetName();

            if (User.IsInRole("EditStorageServers"))
            {
                userName = this.cloudStorageAccountService.GetUserNameForCloudStorageAccount(id);
            }

            var cloudStorageAccountModel = this.cloudStorageAccountService.GetCloudStorageAccount(userName, id);
            if (cloudStorageAccountModel == null)
                return NotFound();

            var cloudStorageAccountBLL = mapper.MapOptions<cloud_storage_account, CloudStorageAccount>(cloudStorageAccountModel);

            var viewModel = mapper.Map<ChangeCloudStorageAccountLicenseKeyViewModel>(cloudStorageAccountBLL);

            return View(viewModel);
        }

        [HttpPost]
        [AuthorizeRedirect(Roles = "EditCloudStorageAccounts")]
        [ValidateAntiForgeryToken]
        public ActionResult ChangeLicenseKey(long id, ChangeCloudStorageAccountLicenseKeyViewModel viewModel)
        {
            // Unlike ChangePassword, the lookup happens before the validity check. Username is
            // copied from the stored account so the form shows it if it is displayed again.
            // ModelState was already filled during model binding, so this assignment does not
            // change IsValid.
            var userName = this.userProvider.GetName();

            if (User.IsInRole("EditStorageServers"))
            {
                userName = this.cloudStorageAccountService.GetUserNameForCloudStorageAccount(id);
            }

            var cloudStorageAccountModel = this.cloudStorageAccountService.GetCloudStorageAccount(userName, id);
            if (cloudStorageAccountModel == null)
                return NotFound();

            viewModel.Username = cloudStorageAccountModel.Username;

            if (!ModelState.IsValid)
                return View(viewModel);

            // As with passwords, the looked-up entity chooses the account; only
            // BackupClientLicenseKey comes from the form.
            this.cloudStorageAccountService.ChangeLicenseKey(cloudStorageAccountModel, viewModel.BackupClientLicenseKey);

            return RedirectToActionWithQueryString("ChangeLicenseKeySuccess", new { id = cloudStorageAccountModel.CloudStorageAccountId });
        }

        /// <summary>
        /// Confirmation view with no model; the lookup exists only so that an account the user
        /// cannot see gives 404.
        /// </summary>
        [AuthorizeRedirect(Roles = "ViewCloudStorageAccounts")]
        public ActionResult ChangeLicenseKeySuccess(long id)
        {
            var userName = this.userProvider.GetName();

            if (User.IsInRole("EditStorageServers"))
            {
                userName = this.cloudStorageAccountService.GetUserNameForCloudStorageAccount(id);
            }

            var cloudStorageAccount = this.cloudStorageAccountService.GetCloudStorageAccount(userName, id);
            if (cloudStorageAccount == null)
                return NotFound();

            return View();
        }

        /// <summary>
        /// Shows the account's computers, using the same owner resolution, breadcrumb update and
        /// 404 rule as Details.
        /// </summary>
        [HttpGet]
        [AuthorizeRedirect(Roles = "ViewCloudStorageAccounts")]
        public ActionResult Computers(long id)
        {
            var userName = this.userProvider.GetName();

            if (User.IsInRole("EditStorageServers"))
            {
                userName = this.cloudStorageAccountService.GetUserNameForCloudStorageAccount(id);
            }

            var cloudStorageAccountModel = this.cloudStorageAccountService.GetCloudStorageAccount(userName, id);
            if (cloudStorageAccountModel == null)
                return NotFound();

            UpdateNavigationBreadCrumb(cloudStorageAccountModel);

            var cloudStorageAccount = mapper.MapOptions<cloud_storage_account, CloudStorageAccount>(cloudStorageAccountModel);
            var viewModel = mapper.Map<CloudStorageAccountComputersViewModel>(cloudStorageAccount);

            return View(viewModel);
        }

        /// <summary>
        /// Shows a confirmation page only; nothing is deleted until the POST action below.
        /// </summary>
        [AuthorizeRedirect(Roles = "EditCloudStorageAccounts")]
        public ActionResult Delete(long id)
        {
            var userName = this.userProvider.GetName();

            if (User.IsInRole("EditStorageServers"))
            {
                userName = this.cloudStorageAccountService.GetUserNameForCloudStorageAccount(id);
            }

            var cloudStorageAccountModel = this.cloudStorageAccountService.GetCloudStorageAccount(userName, id);
            if (cloudStorageAccountModel == null)
                return NotFound();

            UpdateNavigationBreadCrumb(cloudStorageAccountModel);

            var cloudStorageAccount = mapper.MapOptions<cloud_storage_account, CloudStorageAccount>(cloudStorageAccountModel);
            var viewModel = mapper.Map<DeleteCloudStorageAccountViewModel>(cloudStorageAccount);

            return View(viewModel);
        }

        /// <summary>
        /// On success, redirects to the account list. If deletion throws, the handler records the
        /// error and the confirmation view is rebuilt from the entity loaded before the failure.
        /// </summary>
        [ActionName("Delete")]
        [HttpPost]
        [AuthorizeRedirect(Roles = "EditCloudStorageAccounts")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(long id)
        {
            // Declared outside the try block so that the code after the catch can still build the
            // view from it.
            cloud_storage_account cloudStorageAccountModel = null;

            try
            {
                var userName = this.userProvider.GetName();

                if (User.IsInRole("EditStorageServers"))
                {
                    userName = this.cloudStorageAccountService.GetUserNameForCloudStorageAccount(id);
                }

                cloudStorageAccountModel = this.cloudStorageAccountService.GetCloudStorageAccount(userName, id);
                if (cloudStorageAccountModel == null)
                    return NotFound();

                this.cloudStorageAccountService.DeleteCloudStorageAccount(cloudStorageAccountModel);

                return RedirectWithQueryString("~/CloudStorageAccounts");
            }
            catch (Exception exception)
            {
                this.exceptionToModelErrorHandler.Handle(exception, ModelState);
            }

            var cloudStorageAccount = mapper.MapOptions<cloud_storage_account, CloudStorageAccount>(cloudStorageAccountModel);
            var viewModel = mapper.Map<DeleteCloudStorageAccountViewModel>(cloudStorageAccount);

            return View(viewModel);
        }

        /// <summary>
        /// Shared by the POST forms of Created and Details. It mirrors Details, but passes true as
        /// the third lookup argument and skips the breadcrumb update. View(viewModel) resolves the
        /// view from the action name, so each caller gets its own view.
        /// </summary>
        private ActionResult Refresh(long id, uint? newDevice, uint? hSDD, string deviceId, uint? deviceType, string deviceName)
        {
            var userName = this.userProvider.GetName();
            var lookupUserName = userName;

            if (User.IsInRole("EditStorageServers"))
                lookupUserName = this.cloudStorageAccountService.GetUserNameForCloudStorageAccount(id);

            var cloudStorageAccountModel = this.cloudStorageAccountService.GetCloudStorageAccount(lookupUserName, id, true);
            if (cloudStorageAccountModel == null)
                return NotFound();

            var cloudStorageAccount = mapper.MapOptions<cloud_storage_account, CloudStorageAccount>(cloudStorageAccountModel);
            cloudStorageAccount.UserOwnsDevice = userName == cloudStorageAccountModel.User.UserName;

            SetPassword(userName, cloudStorageAccount);

            var viewModel = CreateCloudStorageAccountViewModel(cloudStorageAccount, newDevice, hSDD, deviceId, deviceType, deviceName);

            return View(viewModel);
        }

        /// <summary>
        /// Wraps the separate device query values in a DeviceConnection, copies them onto the
        /// mapped view model, and asks the service to serialize the account and the device
        /// together. newDevice goes through ToBoolean, so only the value 1 marks a new device.
        /// </summary>
        private ViewCloudStorageAccountViewModel CreateCloudStorageAccountViewModel(CloudStorageAccount cloudStorageAccount, uint? newDevice, uint? hSDD, string deviceId, uint? deviceType, string deviceName)
        {
            var deviceConnection = new DeviceConnection
            {
                NewDevice = ToBoolean(newDevice),
                CloudStorageAccountDriverHandle = hSDD,
                DeviceId = deviceId,
                DeviceType = deviceType,
                DeviceName = deviceName
            };

            var viewModel = mapper.Map<ViewCloudStorageAccountViewModel>(cloudStorageAccount);

            viewModel.DeviceId = deviceConnection.DeviceId;
            viewModel.NewDevice = deviceConnection.NewDevice;
            viewModel.CloudStorageAccountDriverHandle = deviceConnection.CloudStorageAccountDriverHandle;
            viewModel.DeviceType = deviceConnection.DeviceType;
            viewModel.DeviceName = deviceConnection.DeviceName;

            // The business model passed here already carries the Password, UserOwnsDevice and
            // RequireEnterPassword values set by the calling action, so they are part of the
            // serializer's input.
            viewModel.SerializedDeviceData = this.cloudStorageAccountService.SerializeDeviceData(cloudStorageAccount, deviceConnection);

            return viewModel;
        }

        /// <summary>
        /// Maps the numeric query flag to a bool: null gives false, 0 gives false, 1 gives true,
        /// and any other value, such as 2, also gives false.
        /// </summary>
        private bool ToBoolean(uint? value)
        {
            if ((value == null) || (value == 0))
                return false;

            return value == 1;
        }

        /// <summary>
        /// Fills StorageServerGroup for the create form. The signed-in user's own group wins, and
        /// the selected storage server's group is used only when the user's group is null or empty.
        /// Example: an empty user group with server group G gives G; user group H gives H whatever
        /// the server.
        /// </summary>
        private void PopulateCreateCloudStorageAccountViewModel(CreateCloudStorageAccountBaseViewModel viewModel)
        {
            var userName = this.userProvider.GetName();

            var user = this.userRepository.Get(userName);

            var storageServerGroup = user.StorageServerGroup;

            // The view model fills its own lists and returns the selected storage server, which
            // can be null. In that case the user's group stays, even if it is empty.
            var storageServer = viewModel.PopulateCreateCloudStorageAccountViewModel(this.storageServerRepository);

            if (storageServer != null && string.IsNullOrEmpty(storageServerGroup))
                storageServerGroup = storageServer.Group;

            viewModel.StorageServerGroup = storageServerGroup;
        }

        /// <summary>
        /// Decides whether the view gets the signed-in password. For a non-owner, nothing is
        /// changed. With no password from the provider, RequireEnterPassword is set. Otherwise the
        /// password is checked against this account: a valid result attaches it and clears the
        /// flag, and an invalid result leaves Password as mapped and sets the flag.
        /// </summary>
        private void SetPassword(string username, CloudStorageAccount cloudStorageAccount)
        {
            if (!cloudStorageAccount.UserOwnsDevice)
                return;

            var password = this.userProvider.GetPassword();

            if (password == null)
            {
                cloudStorageAccount.RequireEnterPassword = true;
                return;
            }

            // Both callers pass the signed-in name here, not the lookup name, so the check is made
            // for the current user against this account id.
            var valid = this.cloudStorageAccountService.ValidateUser(username, cloudStorageAccount.CloudStorageAccountId, password);
            if (valid)
                cloudStorageAccount.Password = password;

            cloudStorageAccount.RequireEnterPassword = !valid;
        }
    }
}
