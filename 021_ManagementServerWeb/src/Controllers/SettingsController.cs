/*
 * Serves the settings pages of the management web app. Each section has a GET action that reads
 * settings from the repository, maps them through AutoMapper to a view model and renders it, and a
 * POST action that validates the posted model, maps it back, persists it and re-renders with a
 * saved flag. The notification and user-registration pages also have a test path that sends a
 * message with the posted server settings instead of saving them, filling in a stored password or
 * fixed sender values where needed. Other pages stop the host, clear the database cache or write a
 * log entry. Private helpers rebuild the drop-down lists and the web hook URL, which are not
 * posted back, on every request.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Linq;
using System.Net.Http;
using System.Web;
using AutoMapper;
using Hellang.Middleware.ProblemDetails;
using LinqHelper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Mapping.Injections;
using ManagementServer.Service.BLL.Models;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Common.Models.Settings;
using ManagementServer.Web.Filters;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.NewtonsoftJson;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using NLog;
using NLog.Targets;
using Omu.ValueInjecter;
using Omu.ValueInjecter.Injections;

namespace ManagementServer.Web.Controllers
{
    /// <summary>
    /// Every action needs these class-level checks; actions that change state also carry an
    /// EditSettings role check.
    /// </summary>
    [PerSessionAuthorize]
    [AuthorizeRedirect(Roles = "ViewSettings")]
    public class SettingsController : Controller
    {
        /// <summary>
        /// Used only to detect the SQLite provider for the agent page and to read Entity Framework
        /// store metadata for the table list.
        /// </summary>
        private readonly ManagementServerDatabase context;

        private readonly ApplicationSettingsRepository applicationSettingsRepository;

        private readonly IMapper mapper;

        private readonly EmailService emailService;

        /// <summary>
        /// Used only by the Application POST to request that the host stop.
        /// </summary>
        private readonly IHostApplicationLifetime hostApplicationLifetime;

        /// <summary>
        /// Receives the full exception text when a registration test email fails, and the messages
        /// written from the Logging page.
        /// </summary>
        private readonly ILogger<SettingsController> logger;

        public SettingsController(
            ManagementServerDatabase context,
            ApplicationSettingsRepository applicationSettingsRepository,
            IMapper mapper,
            EmailService emailService,
            IHostApplicationLifetime hostApplicationLifetime,
            ILogger<SettingsController> logger)
        {
            this.context = context;
            this.applicationSettingsRepository = applicationSettingsRepository;
            this.mapper = mapper;
            this.emailService = emailService;
            this.hostApplicationLifetime = hostApplicationLifetime;
            this.logger = logger;
        }

        public ActionResult Index()
        {
            return this.View();
        }

        public ActionResult Agent()
        {
            AgentApplicationSettings settings = this.applicationSettingsRepository.GetAgentSettings();
            AgentSettingsViewModel viewModel = this.mapper.Map<AgentApplicationSettings, AgentSettingsViewModel>(settings);

            // The flag comes from the type of the live database connection, not from stored
            // settings.
            viewModel.IsSQLiteDatabaseProvider = this.context.Database.Connection is SQLiteConnection;

            return this.View(viewModel);
        }

        [HttpPost]
        [AuthorizeRedirect(Roles = "EditSettings")]
        [ValidateAntiForgeryToken]
        public ActionResult Agent(AgentSettingsViewModel viewModel)
        {
            // Recomputed before the validity check, so the invalid-model re-render carries it too
            // and any posted value is overridden.
            viewModel.IsSQLiteDatabaseProvider = this.context.Database.Connection is SQLiteConnection;

            if (!this.ModelState.IsValid)
            {
                return this.View(viewModel);
            }

            AgentApplicationSettings settings = this.mapper.Map<AgentSettingsViewModel, AgentApplicationSettings>(viewModel);

            this.applicationSettingsRepository.UpdateAgentSettings(settings);

            // Settings are saved at this point; the flag only tells the re-rendered view to show
            // the saved notice.
            viewModel.NotifySettingsSaved = true;

            return this.View(viewModel);
        }

        public ActionResult Notification()
        {
            // The false argument is the read used for display; the test path below calls the same
            // method with true to get the stored password.
            EmailServerSettings settings = this.applicationSettingsRepository.GetNotificationSettings(false);
            NotificationSettingsViewModel viewModel = this.mapper.Map<EmailServerSettings, NotificationSettingsViewModel>(settings);

            return this.View(viewModel);
        }

        [HttpPost]
        [AuthorizeRedirect(Roles = "EditSettings")]
        [ValidateAntiForgeryToken]
        public ActionResult Notification(NotificationSettingsViewModel viewModel, string testButton, string saveButton)
        {
            // A recipient is required only when testing; the error is added before the validity
            // check so it is reported with the other errors.
            if (!string.IsNullOrEmpty(testButton) && string.IsNullOrEmpty(viewModel.EmailServerRecipientToEmailAddresses))
            {
                this.ModelState.AddModelError(nameof(NotificationSettingsViewModel.EmailServerRecipientToEmailAddresses), "At least one recipient is required");
            }

            if (!this.ModelState.IsValid)
            {
                return this.View(viewModel);
            }

            EmailServerSettings settings = this.mapper.Map<NotificationSettingsViewModel, EmailServerSettings>(viewModel);

            if (!string.IsNullOrEmpty(testButton))
            {
                try
                {
                    // For the built-in server type, every posted server field is discarded and
                    // replaced by the built-in settings with a fixed sender name and address.
                    if (settings.EmailServerTypeName == "ObnoLor")
                    {
                        settings = EmailServerSettings.CreateBuiltInEmailServerSettings();
                        settings.EmailSenderAddress = "noreply@alerts.example";
                        settings.EmailSenderName = "ObnoLor Alerts";
                    }
                    else if (settings.EmailServerTypeName == "Custom")
                    {
                        EmailServerSettings storedSettings = this.applicationSettingsRepository.GetNotificationSettings(true);

                        // The password field comes back empty after a save (see below), so a
                        // Custom test that needs authentication but posts no password reuses the
                        // stored one, and only when the stored type is also Custom. If the stored
                        // type differs, the null password is sent as posted.
                        if (storedSettings.EmailServerTypeName == "Custom" && settings.EmailServerRequiresAuthentication && settings.EmailServerPassword == null)
                        {
                            settings.EmailServerPassword = storedSettings.EmailServerPassword;
                        }
                    }
                    else
                    {
                        // Any other type name lands in the catch below and is shown as a
                        // page-level error.
                        throw new NotSupportedException("Email Server Type: " + settings.EmailServerTypeName);
                    }

                    EmailServer emailServer = new EmailServer(settings);
                    EmailMessage emailMessage = new EmailMessage()
                                                           {
                                                               RecipientToEmailAddresses = viewModel.EmailServerRecipientToEmailAddresses,
                                                               Subject = "Test email",
                                                               Body = "This is a test email."
                                                           };
                    // The message goes to the posted recipients whatever server settings were
                    // chosen above; nothing is saved on the test path.
                    emailServer.Send(emailMessage);
                    viewModel.NotifyTestEmailSentSuccessfully = true;
                }
                catch (Exception ex)
                {
                    // Send or lookup failures are shown as page-level errors rather than surfaced
                    // as an error response.
                    this.ModelState.AddModelError(string.Empty, ex.Message);
                }
            }
            else
            {
                // Any post without the test button saves; saveButton is bound but never read.
                this.applicationSettingsRepository.UpdateEmailServerSettings(settings);
                viewModel.NotifySettingsSaved = true;
                // Clearing model state makes the view render from the model, so the blanked
                // password is what the form shows, not the posted value.
                this.ModelState.Clear();
                viewModel.EmailServerPassword = string.Empty;
            }

            return this.View(viewModel);
        }

        public ActionResult Security()
        {
            SecurityApplicationSettings settings = this.applicationSettingsRepository.GetSecuritySettings();
            SecuritySettingsViewModel viewModel = this.mapper.Map<SecurityApplicationSettings, SecuritySettingsViewModel>(settings);

            return this.View(viewModel);
        }

        [HttpPost]
        [AuthorizeRedirect(Roles = "EditSettings")]
        [ValidateAntiForgeryToken]
        public ActionResult Security(SecuritySettingsViewModel viewModel)
        {
            if (!this.ModelState.IsValid)
            {
                return this.View(viewModel);
            }

            // The setting is persisted and then applied to the running process, so it takes effect
            // without a restart.
            this.applicationSettingsRepository.SetIgnoreSSLCertificateErrorsSetting(viewModel.IgnoreSslCertificateErrors);

            SslCertificateValidator.IgnoreSslCertificateErrors(viewModel.IgnoreSslCertificateErrors);

            viewModel.NotifySettingsSaved = true;

            return this.View(viewModel);
        }

        public ActionResult UserRegistration()
        {
            UserRegistrationApplicationSettings settings =
                this.applicationSettingsRepository.GetUserRegistrationSettings(false);

            // For the built-in type, the displayed sender name and address are replaced with fixed
            // values whatever is stored.
            if (settings.EmailServerTypeName == "ObnoLor")
            {
                settings.EmailSenderName = "AlsaNix ObnoLor CMon";
                settings.EmailSenderAddress = "noreply@alerts.example";
            }

            UserRegistrationSettingsViewModel viewModel = this.mapper
                .Map<UserRegistrationApplicationSettings, UserRegistrationSettingsViewModel>(settings);

            return this.View(viewModel);
        }

        [HttpPost]
        [AuthorizeRedirect(Roles = "EditSettings")]
        [ValidateAntiForgeryToken]
        public ActionResult UserRegistration(
            UserRegistrationSettingsViewModel viewModel,
            string testButton,
            string saveButton)
        {
            // The recipient address is required only for a test send.
            if (!string.IsNullOrEmpty(testButton) && string.IsNullOrEmpty(viewModel.EmailAddress))
            {
                this.ModelState.AddModelError(
                    nameof(UserRegistrationSettingsViewModel.EmailAddress),
                    "The email address is required");
            }

            // The server type always comes from stored settings, so a posted type is ignored, and
            // the fixed sender values are reapplied for the built-in type.
            UserRegistrationApplicationSettings storedSettings =
                this.applicationSettingsRepository.GetUserRegistrationSettings(true);

            viewModel.EmailServerTypeName = storedSettings.EmailServerTypeName;

            if (storedSettings.EmailServerTypeName == "ObnoLor")
            {
                viewModel.EmailSenderName = "AlsaNix ObnoLor CMon";
                viewModel.EmailSenderAddress = "noreply@alerts.example";
            }

            // When registration is off, the subject is reset to its default and its validation
            // state cleared, so a blank or invalid subject cannot block the save.
            if (!viewModel.AllowUserRegistration)
            {
                viewModel.UserRegistrationNotificationSubject =
                    Initializer.DefaultUserRegistrationNotificationSubject;
                this.ModelState.ClearValidationState(
                    nameof(UserRegistrationSettingsViewModel.UserRegistrationNotificationSubject));
            }

            // Validation runs again against the adjusted model; because the subject now holds a
            // value when registration is off, it no longer fails on that field.
            if (!this.TryValidateModel(viewModel))
            {
                return this.View(viewModel);
            }

            UserRegistrationApplicationSettings settings =
                this.mapper.Map<UserRegistrationSettingsViewModel, UserRegistrationApplicationSettings>(viewModel);

            if (!string.IsNullOrEmpty(testButton))
            {
                try
                {
                    // Names of the email server fields taken from the posted settings when
                    // testing; the sender name and address are added only for the built-in type.
                    List<string> properties = new List<string>
                                                        {
                                                            LinqHelper.StaticReflection.GetMemberName<UserRegistrationApplicationSettings>(x => x.EmailServerAddress),
                                                            LinqHelper.StaticReflection.GetMemberName<UserRegistrationApplicationSettings>(x => x.EmailServerPassword),
                                                            LinqHelper.StaticReflection.GetMemberName<UserRegistrationApplicationSettings>(x => x.EmailServerPort),
                                                            LinqHelper.StaticReflection.GetMemberName<UserRegistrationApplicationSettings>(x => x.EmailServerRequiresAuthentication),
                                                            LinqHelper.StaticReflection.GetMemberName<UserRegistrationApplicationSettings>(x => x.EmailServerRetryCount),
                                                            LinqHelper.StaticReflection.GetMemberName<UserRegistrationApplicationSettings>(x => x.EmailServerTimeoutIntervalInSeconds),
                                                            LinqHelper.StaticReflection.GetMemberName<UserRegistrationApplicationSettings>(x => x.EmailServerTypeName),
                                                            LinqHelper.StaticReflection.GetMemberName<UserRegistrationApplicationSettings>(x => x.EmailServerUserName),
                                                            LinqHelper.StaticReflection.GetMemberName<UserRegistrationApplicationSettings>(x => x.EmailServerUseSsl),
                                                        };

                    if (storedSettings.EmailServerTypeName == "ObnoLor")
                    {
                        properties.Add(LinqHelper.StaticReflection.GetMemberName<UserRegistrationApplicationSettings>(x => x.EmailSenderName));
                        properties.Add(LinqHelper.StaticReflection.GetMemberName<UserRegistrationApplicationSettings>(x => x.EmailSenderAddress));
                    }

                    // Overlays the posted settings onto the stored ones through the custom
                    // injection with the name list, so the test sends with the stored settings
                    // adjusted by this post.
                    storedSettings.InjectFrom(
                        new StrictTypeLoopInjection(properties.ToArray()),
                        settings);

                    // A user object built from the form, handed only to the email service for the
                    // test message.
                    user user = new user
                                         {
                                             UserName = viewModel.UserName,
                                             UserPassword = viewModel.UserPassword,
                                             EmailAddress = viewModel.EmailAddress
                                         };

                    // The test sends the posted subject and body to the posted address; the
                    // request scheme and URL helper are passed so the service can build links for
                    // this site.
                    this.emailService.SendUserRegistrationEmail(
                        storedSettings,
                        viewModel.EmailAddress,
                        viewModel.UserRegistrationNotificationSubject,
                        viewModel.UserRegistrationNotificationBody,
                        this.Url,
                        this.Request.Scheme,
                        user,
                        Guid.Empty.ToString());

                    viewModel.NotifyTestEmailSentSuccessfully = true;
                }
                catch (Exception ex)
                {
                    // The full exception goes to the log and only its message to the page.
                    this.logger.LogError(ex.ToString());
                    this.ModelState.AddModelError(string.Empty, ex.Message);
                }
            }
            else
            {
                // The save path persists the settings mapped from the view model; nothing is sent.
                this.applicationSettingsRepository.UpdateUserRegistrationSettings(settings, false);
                viewModel.NotifySettingsSaved = true;
            }

            return this.View(viewModel);
        }

        public ActionResult Update()
        {
            UpdateApplicationSettings settings = this.applicationSettingsRepository.GetUpdateSettings();
            UpdateSettingsViewModel viewModel = this.mapper.Map<UpdateApplicationSettings, UpdateSettingsViewModel>(settings);

            return this.View(viewModel);
        }

        [HttpPost]
        [AuthorizeRedirect(Roles = "EditSettings")]
        [ValidateAntiForgeryToken]
        public ActionResult Update(UpdateSettingsViewModel viewModel)
        {
            if (!this.ModelState.IsValid)
            {
                return this.View(viewModel);
            }

            // Only the automatic update check flag is persisted from this form.
            this.applicationSettingsRepository.SetAutomaticallyCheckForUpdatesSetting(viewModel.AutomaticallyCheckForUpdates);

            viewModel.NotifySettingsSaved = true;

            return this.View(viewModel);
        }

        public ActionResult WebHook()
        {
            WebHookApplicationSettings settings = this.applicationSettingsRepository.GetWebHookSettings();
            WebHookSettingsViewModel viewModel = this.mapper.Map<WebHookApplicationSettings, WebHookSettingsViewModel>(settings);

            // The URL is derived from the current request each time, not stored with the settings.
            this.SetWebHookUrl(viewModel);

            return this.View(viewModel);
        }

        [HttpPost]
        [AuthorizeRedirect(Roles = "EditSettings")]
        [ValidateAntiForgeryToken]
        public ActionResult WebHook(WebHookSettingsViewModel viewModel)
        {
            // Set before the validity check so an invalid-model re-render still shows the URL.
            this.SetWebHookUrl(viewModel);

            if (!this.ModelState.IsValid)
            {
                return this.View(viewModel);
            }

            WebHookApplicationSettings settings =
                this.mapper.Map<WebHookSettingsViewModel, WebHookApplicationSettings>(viewModel);

            this.applicationSettingsRepository.UpdateWebHookSettings(settings);

            viewModel.NotifySettingsSaved = true;

            return this.View(viewModel);
        }

        [AuthorizeRedirect(Roles = "EditSettings")]
        public ActionResult Application(bool restarted = false)
        {
            ApplicationSettingsViewModel viewModel = new ApplicationSettingsViewModel();

            // The POST redirects here with restarted=true. The notice is shown and NewUrl is the
            // same address without that parameter. For example,
            // /Settings/Application?restarted=true gives /Settings/Application with an empty
            // query, so reloading NewUrl does not repeat the notice.
            if (restarted)
            {
                viewModel.NotifyApplicationRestarted = true;

                System.UriBuilder uriBuilder = new System.UriBuilder(this.HttpContext.Request.GetDisplayUrl());
                NameValueCollection query = HttpUtility.ParseQueryString(uriBuilder.Query);

                query.Remove("restarted");

                uriBuilder.Query = query.ToString();

                viewModel.NewUrl = uriBuilder.ToString();
            }

            return this.View(viewModel);
        }

        [HttpPost]
        [AuthorizeRedirect(Roles = "EditSettings")]
        [ValidateAntiForgeryToken]
        public ActionResult Application()
        {
            if (!this.ModelState.IsValid)
            {
                return this.View();
            }

            System.UriBuilder uriBuilder = new System.UriBuilder(this.HttpContext.Request.GetDisplayUrl());
            NameValueCollection query = HttpUtility.ParseQueryString(uriBuilder.Query);

            // Host shutdown is requested first. The redirect then adds restarted=true to the
            // current query, replacing any existing value, so ?x=1 becomes ?x=1&restarted=true.
            this.hostApplicationLifetime.StopApplication();
            query["restarted"] = "true";
            uriBuilder.Query = query.ToString();

            // The redirect target carries the restarted flag that the GET action turns into the
            // restart notice.
            this.HttpContext.Response.Redirect(uriBuilder.ToString());

            return this.View(new ApplicationSettingsViewModel());
        }

        [AuthorizeRedirect(Roles = "EditSettings")]
        public ActionResult Database()
        {
            DatabaseViewModel viewModel = new DatabaseViewModel();

            return this.View(viewModel);
        }

        [HttpPost]
        [AuthorizeRedirect(Roles = "EditSettings")]
        [ValidateAntiForgeryToken]
        public ActionResult Database(DatabaseViewModel viewModel)
        {
            if (!this.ModelState.IsValid)
            {
                return this.View(viewModel);
            }

            try
            {
                // Clears the whole cache; failures become page-level errors instead of escaping
                // the action.
                DatabaseConfiguration.ClearCache();
                viewModel.DatabaseCacheClearedSuccessfully = true;
            }
            catch (Exception ex)
            {
                this.ModelState.AddModelError(string.Empty, ex.Message);
            }

            return this.View(viewModel);
        }

        [AuthorizeRedirect(Roles = "EditSettings")]
        public ActionResult DatabaseTable()
        {
            DatabaseTableViewModel viewModel = new DatabaseTableViewModel();

            this.Initialize(viewModel);

            return this.View(viewModel);
        }

        [HttpPost]
        [AuthorizeRedirect(Roles = "EditSettings")]
        [ValidateAntiForgeryToken]
        public ActionResult DatabaseTable(DatabaseTableViewModel viewModel)
        {
            // The table list is rebuilt before the validity check because it is not posted back
            // and the view needs it on either path.
            this.Initialize(viewModel);

            if (!this.ModelState.IsValid)
            {
                return this.View(viewModel);
            }

            try
            {
                // The posted value is an entity set name, the key of the list built by Initialize.
                DatabaseConfiguration.ClearCache(viewModel.Table);
                viewModel.DatabaseTableCacheClearedSuccessfully = true;
            }
            catch (Exception ex)
            {
                this.ModelState.AddModelError(string.Empty, ex.Message);
            }

            return this.View(viewModel);
        }

        [AuthorizeRedirect(Roles = "EditSettings")]
        public ActionResult Logging()
        {
            LoggingViewModel viewModel = new LoggingViewModel();

            this.Initialize(viewModel);

            return this.View(viewModel);
        }

        [HttpPost]
        [AuthorizeRedirect(Roles = "EditSettings")]
        [ValidateAntiForgeryToken]
        public ActionResult Logging(LoggingViewModel viewModel)
        {
            // The category list is rebuilt on every post so the invalid-model re-render has it.
            this.Initialize(viewModel);

            if (!this.ModelState.IsValid)
            {
                return this.View(viewModel);
            }

            // The cases match the keys from Initialize; a category matching no case writes nothing
            // and the page re-renders normally.
            switch (viewModel.Category)
            {
                case "Error":
                    this.logger.LogError(viewModel.Message);
                    break;

                case "Warn":
                    this.logger.LogWarning(viewModel.Message);
                    break;

                case "Info":
                    this.logger.LogInformation(viewModel.Message);
                    break;

                case "Debug":
                    this.logger.LogDebug(viewModel.Message);
                    break;
            }

            return this.View(viewModel);
        }

        /// <summary>
        /// The list holds only store entity sets, each keyed by its set name (what ClearCache
        /// invalidates) and shown by its "Table" metadata value when present and by its set name
        /// otherwise.
        /// </summary>
        private void Initialize(DatabaseTableViewModel viewModel)
        {
            IDictionary<string, string> tables = new Dictionary<string, string>();
            // Entity Framework store metadata is reached through the ObjectContext behind the
            // DbContext.
            MetadataWorkspace workspace = ((IObjectContextAdapter)this.context).ObjectContext.MetadataWorkspace;
            // Reads the storage model; Single throws unless it holds exactly one entity container.
            IEnumerable<EntitySet> containerBaseEntitySets = workspace.GetItemCollection(DataSpace.SSpace)
                .GetItems<EntityContainer>().Single().BaseEntitySets.OfType<EntitySet>();

            // Keeps sets that have no Type metadata property or whose Type value is the string
            // Tables.
            IEnumerable<EntitySet> entitySets = containerBaseEntitySets.Where(s => !s.MetadataProperties.Contains("Type") || (s.MetadataProperties["Type"].Value as string) == "Tables");

            foreach (EntitySet entitySet in entitySets)
            {
                // For example, a set named Users with Table metadata user is listed under key
                // Users and shown as user; without Table metadata it shows Users.
                string value = entitySet.MetadataProperties.Contains("Table") && entitySet.MetadataProperties["Table"].Value != null ? entitySet.MetadataProperties["Table"].Value.ToString() : entitySet.Name;
                tables.Add(entitySet.Name, value);
            }

            // The posted table, if any, stays selected when the page re-renders.
            viewModel.Tables = new SelectList(tables, "Key", "Value", viewModel.Table);
        }

        private void Initialize(LoggingViewModel viewModel)
        {
            // Keys are the values the Logging POST switches on; values are the labels shown, so
            // Warn appears as Warning.
            IDictionary<string, string> categories = new Dictionary<string, string>
                                                         {
                                                               { "Error", "Error" },
                                                               { "Warn", "Warning" },
                                                               { "Info", "Information" },
                                                               { "Debug", "Debug" }
                                                         };

            viewModel.Categories = new SelectList(categories, "Key", "Value", viewModel.Category);
        }

        private void SetWebHookUrl(WebHookSettingsViewModel viewModel)
        {
            Uri uri = new Uri(this.HttpContext.Request.GetDisplayUrl());
            // Joins the request's scheme, host and port with the application base path from
            // Url.Content and a fixed incoming web hook path.
            UriBuilder builder = new UriBuilder(uri.GetLeftPart(UriPartial.Authority) + this.Url.Content("~/") + "api/webhooks/incoming/webhook");

            if (builder.Scheme != "https")
            {
                builder.Scheme = "https";
                builder.Port = -1;
            }

            viewModel.WebHookUrl = builder.ToString();
        }
    }
}
