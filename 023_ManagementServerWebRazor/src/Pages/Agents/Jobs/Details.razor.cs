/*
 * Blazor page that shows, creates and edits a file backup job for one agent, with its markup built
 * by hand in BuildRenderTree. OnInitializedAsync loads the agent and then gets the job in one of
 * two ways: it fetches an existing job by job id, schedule id or job name, or it builds a new job
 * with default settings. It then wraps the whole job, its destination, its settings and its
 * schedule in separate EditContexts, each with a FluentValidation validator. The render tree
 * passes those contexts and the job's parts to child dialogs, and their change callbacks write
 * back into the job; each toolbar button turns red when its context fails validation. OnSaveAsync
 * validates, then updates or creates the job through the API client, and any loading or saving
 * error goes to the cascaded error handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Blazored.FluentValidation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using FluentValidation;
using ManagementServer.Web.ApiClient;
using ManagementServer.Web.Common.Helpers;
using ManagementServer.Web.Common.Models.Jobs.Settings;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Components;
using ManagementServer.Web.Razor.Exceptions;
using ManagementServer.Web.Razor.Models.Users;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Common.Models.Jobs.Schedules;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Razor.Services;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Telerik.Blazor.Components;
using BackupSettingsComponent = ManagementServer.Web.Razor.Components.BackupSettings;
using JobBackupSettings = ManagementServer.Web.Common.Models.Jobs.Settings.BackupSettings;

namespace ManagementServer.Web.Razor.Pages.Agents.Jobs
{
    /// <summary>
    /// The route parameter that gets filled decides which lookup OnInitializedAsync runs: a numeric
    /// job id for a managed job, or, for an unmanaged job, either a numeric schedule id or a job
    /// name.
    /// </summary>
    [Authorize(Policy = "CanViewJobs")]
    [Route("/Agents/{AgentId:long}/Jobs/{AgentJobId:long}")]
    [Route("/Agents/{AgentId:long}/UnmanagedJobs/{UnmanagedScheduledAgentJobName}")]
    [Route("/Agents/{AgentId:long}/UnmanagedJobs/{UnmanagedJobScheduleId:long}")]
    public class Details : ComponentBase
    {
        [Parameter] public long AgentId { get; set; }
        /// <summary>
        /// Stays zero when the route does not supply it. A non-zero value marks a managed job,
        /// which gets an editable name box and a Save button. OnSaveAsync also sets it to the id of
        /// a newly created job.
        /// </summary>
        [Parameter] public long AgentJobId { get; set; }
        [Parameter] public long UnmanagedJobScheduleId { get; set; }
        [Parameter] public string UnmanagedScheduledAgentJobName { get; set; }
        /// <summary>
        /// Passed into every validator built here, and asked by DestinationDeviceFullPath whether
        /// the destination is a local or network device.
        /// </summary>
        [Inject] private IJobHelper JobHelper { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }
        [CascadingParameter] private IErrorHandler ErrorHandler { get; set; }
        [Inject] private IApiClientFactory ApiClientFactory { get; set; }
        [CascadingParameter] private IBaseAddressProvider BaseAddressProvider { get; set; }
        [CascadingParameter] private Task<AuthenticationState> AuthenticationState { get; set; }
        [Inject] private IServiceProvider ServiceProvider { get; set; }
        /// <summary>
        /// These accessor services are filled in by this page during loading. Any other code that
        /// resolves the same services reads the agent id, job id and job set here.
        /// </summary>
        [Inject] private IAgentIdAccessor AgentIdAccessor { get; set; }
        [Inject] private IJobIdAccessor JobIdAccessor { get; set; }
        [Inject] private IUserTimeZoneProvider UserTimeZoneProvider { get; set; }
        [Inject] private IFileBackupJobAccessor FileBackupJobAccessor { get; set; }
        [CascadingParameter] private NotificationService NotificationService { get; set; }
        [CascadingParameter] private ICookieProvider CookieProvider { get; set; }

        /// <summary>
        /// Set only at the end of a successful load. While it is false, the render shows skeletons
        /// and disabled buttons instead of the job, and it stays false if loading throws.
        /// </summary>
        private bool isInitialDataLoadComplete;
        private Agent agent;
        private Job job;
        private bool canEditJobs;
        private bool isSaving;
        /// <summary>
        /// Both contexts wrap the same Job object. The first backs the name box in the toolbar. The
        /// second backs a form with no visible fields, and its Validate result decides whether
        /// OnSaveAsync saves.
        /// </summary>
        private EditContext jobOrSessionNameEditContext;
        private EditContext saveButtonEditContext;
        /// <summary>
        /// The three visibility flags are two-way bound to the destination, settings and schedule
        /// dialogs; the toolbar buttons set them to true.
        /// </summary>
        private bool destinationDeviceWindowVisible;
        private EditContext destinationDeviceEditContext;
        /// <summary>
        /// Component references captured as the children render, so they stay null until the first
        /// full render. Only one of the two browsers is rendered, chosen by agent.Connected.
        /// </summary>
        private DestinationBrowser destinationBrowser;
        private OfflineDestinationBrowser offlineDestinationBrowser;
        private BackupSettingsComponent backupSettings;
        private bool backupSettingsWindowVisible;
        private bool backupScheduleWindowVisible;
        private EditContext backupSettingsEditContext;
        private EditContext backupScheduleEditContext;
        /// <summary>
        /// Each validator component is created once and then handed to AddFluentValidation. The
        /// schedule validator is handed over again every time the schedule context is rebuilt.
        /// </summary>
        private FluentValidationValidator destinationDeviceValidator;
        private FluentValidationValidator backupSettingsValidator;
        private FluentValidationValidator backupScheduleValidator;

        /// <summary>
        /// True only when all three route identifiers are zero or empty; the page then builds a
        /// fresh job instead of loading one.
        /// </summary>
        private bool IsNew => AgentJobId == 0 && UnmanagedJobScheduleId == 0 && string.IsNullOrEmpty(UnmanagedScheduledAgentJobName);

        private Job Job
        {
            get => job;
            // Every assignment goes through this setter so the shared accessor always holds the
            // current job. A job that is not a FileBackupJob puts null there.
            set
            {
                job = value;
                FileBackupJobAccessor.FileBackupJob = job as FileBackupJob;
            }
        }

        private FileBackupJob FileBackupJob
        {
            // Null when the job is not a FileBackupJob or has not been loaded yet.
            get => Job as FileBackupJob;
            set => Job = value;
        }

        private string DestinationDeviceFullPath
        {
            // Shows where the job writes. For a local or network device with both a path and a
            // media name set, the media name is joined to the path with Path.Combine: for example,
            // path "Disk1\Backups" with media name "Weekly" gives "Disk1\Backups\Weekly" where the
            // separator is a backslash. In every other case the bare path is returned, which may
            // be null or empty.
            get
            {
                if (job is FileBackupJob fileBackupJob)
                {
                    var destinationDeviceFullPath = fileBackupJob.Destination.Path;
                    if (JobHelper.IsLocalOrNetworkDevice() && !string.IsNullOrEmpty(fileBackupJob.Destination.MediaName) && !string.IsNullOrEmpty(destinationDeviceFullPath))
                    {
                        destinationDeviceFullPath = Path.Combine(destinationDeviceFullPath, fileBackupJob.Destination.MediaName);
                    }
                    return destinationDeviceFullPath;
                }
                // Any job type other than FileBackupJob ends here with an exception.
                throw new NotImplementedException($"{job.GetType()}");
            }
        }

        private Type DestinationDeviceType
        {
            // Recomputed on every read, so it follows edits to the destination path right away.
            get
            {
                if (job is FileBackupJob fileBackupJob)
                {
                    // The device name is the text before the first backslash of the path: for
                    // example, "Disk1\Backups\Weekly" gives "Disk1". A path with no backslash is
                    // taken whole, and a null destination or path gives null.
                    var destinationDeviceName = fileBackupJob.Destination?.Path?.Split('\\').FirstOrDefault();
                    // Matches that name against the agent's devices and returns the device's
                    // runtime type. The result is null when there are no devices or no match, and
                    // SingleOrDefault throws if two devices share the name.
                    return agent.Devices?.SingleOrDefault(x => x.Name == destinationDeviceName)?.GetType();
                }
                throw new NotImplementedException($"{job.GetType()}");
            }
        }

        protected override async Task OnInitializedAsync()
        {
            try
            {
                // The flag keeps a second call from loading the data again.
                if (!isInitialDataLoadComplete)
                {
                    // The API client is disposed as soon as the agent and job lookups finish; the
                    // later steps need only the data already fetched.
                    using (var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                    {
                        // A missing agent is turned into an exception here, so later code can use
                        // agent without null checks.
                        agent = await apiClient.GetAgentAsync(AgentId) ??
                                throw new AgentIdNotFoundException(AgentId);

                        // The branches are tried in order, so a non-zero job id wins over a
                        // schedule id, and a schedule id wins over a job name. Each lookup uses
                        // SingleOrDefault, which means a filter that matches two jobs throws
                        // instead of picking one.
                        if (AgentJobId != 0)
                        {
                            Job = (await apiClient.GetJobsByAgentIdAsync(AgentId, filter: $"JobId eq {AgentJobId}")).Value.SingleOrDefault() ??
                                  throw new JobIdNotFoundException(AgentJobId);
                        }
                        else if (UnmanagedJobScheduleId != 0)
                        {
                            Job = (await apiClient.GetJobsByAgentIdAsync(AgentId, filter: $"ScheduleId eq {UnmanagedJobScheduleId}")).Value.SingleOrDefault() ??
                                  throw new UnmanagedJobNotFoundException(AgentId, UnmanagedJobScheduleId, BaseAddressProvider);
                        }
                        else if (!string.IsNullOrEmpty(UnmanagedScheduledAgentJobName))
                        {
                            // Single quotes in the name are doubled before the name goes into the
                            // quoted filter literal; for example, the name a'b is sent as JobName
                            // eq 'a''b'.
                            Job = (await apiClient.GetJobsByAgentIdAsync(AgentId, filter: $"JobName eq '{UnmanagedScheduledAgentJobName.Replace("'", "''")}'")).Value.SingleOrDefault() ??
                                  throw new UnmanagedJobNotFoundException(AgentId, UnmanagedScheduledAgentJobName, BaseAddressProvider);
                        }
                        else
                        {
                            // Create NEW FileBackupJob
                            var jobName = "My File Backup Job";
                            // The media name and session name start equal to the job name.
                            // OnSaveAsync copies the job name into the session name again at
                            // create time, because the toolbar edits JobName for a new job.
                            Job = new FileBackupJob
                            {
                                JobName = jobName,
                                Selections = new List<BackupSourceSelection>(),
                                Destination = new DestinationDevice
                                {
                                    MediaName = jobName,
                                    SessionName = jobName
                                },
                                Schedule = new NoSchedule(),
                                Settings = new JobBackupSettings
                                {
                                    BackupAccessControlList = true,
                                    Compression = true,
                                    BackupEmptyFolders = true,
                                    AfterJobAction = AfterBackupAction.None,
                                    Verification = BackupVerifyMode.Full,
                                    WriteMode = BackupWriteMode.Append,
                                    BackupMode = BackupType.Full,
                                    RunAs = new RunAsLoggedInUser(),
                                    Filters = new ManagementServer.Web.Common.Models.Jobs.Settings.Filters(),
                                    Email = new NoEmailNotifications(),
                                    Encryption = EncryptionType.None,
                                    NotificationCondition = SendNotification.Always,
                                    Retention = new InfiniteRetention()
                                }
                            };
                        }
                    }

                    // The edit permission is read once here. It feeds the Enabled and Editable
                    // flags of every input and dialog.
                    var authenticatedUser = new AuthenticatedUser((await AuthenticationState).User);
                    canEditJobs = authenticatedUser.CanEditJobs;
                    // Two separate contexts over the same job, so validating one for the name box
                    // does not change the validation state that OnSaveAsync checks.
                    jobOrSessionNameEditContext = new EditContext(Job);
                    saveButtonEditContext = new EditContext(Job);

                    AgentIdAccessor.AgentId = AgentId;
                    // For an unmanaged job this stores zero, because only the managed route fills
                    // AgentJobId.
                    JobIdAccessor.JobId = AgentJobId;
                    // The validator components must exist before the AddFluentValidation calls
                    // below receive them.
                    destinationDeviceValidator = new FluentValidationValidator();
                    backupSettingsValidator = new FluentValidationValidator();
                    backupScheduleValidator = new FluentValidationValidator();

                    if (job is FileBackupJob fileBackupJob)
                    {
                        // The destination and settings each get their own context. Both are
                        // validated right away so that the toolbar buttons show red on the first
                        // render when the data is already invalid.
                        destinationDeviceEditContext = new EditContext(fileBackupJob.Destination);
                        destinationDeviceEditContext.AddFluentValidation(ServiceProvider, true, new DestinationDevice.DestinationDeviceValidator(JobHelper), destinationDeviceValidator);
                        destinationDeviceEditContext.Validate();
                        backupSettingsEditContext = new EditContext(fileBackupJob.Settings);
                        backupSettingsEditContext.AddFluentValidation(ServiceProvider, true, new JobBackupSettings.BackupSettingsValidator(JobHelper), backupSettingsValidator);
                        backupSettingsEditContext.Validate();
                        // Reuses the schedule-change handler to build the first schedule context
                        // from the job's current schedule.
                        OnScheduleTypeChanged(fileBackupJob.Schedule);
                    }
                    else
                    {
                        throw new NotImplementedException($"{job.GetType()}");
                    }

                    // Reached only when every step above has succeeded.
                    isInitialDataLoadComplete = true;
                    // Asks for a re-render so the skeletons are replaced by the loaded job.
                    await InvokeAsync(StateHasChanged);
                }
            }
            catch (Exception e)
            {
                // Any failure, including the not-found exceptions above, goes to the cascaded
                // handler. The page then stays in its loading state.
                await ErrorHandler.ProcessErrorAsync(e);
            }

            // Also runs after a handled error.
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// When the destination changes, the device type is recomputed and pushed to the browsers
        /// and, when it is new, to the settings dialog. The settings dialog may depend on the device type.
        /// </summary>
        private void OnDestinationDeviceChanged()
        {
            // The null-conditional calls skip whichever browser is not rendered for the agent's
            // connection state.
            destinationBrowser?.OnDestinationDeviceTypeChanged(DestinationDeviceType);
            offlineDestinationBrowser?.OnDestinationDeviceTypeChanged(DestinationDeviceType);
            // The settings dialog forces or puts back its options for a new device type only;
            // another path on the same device would save the forced values again, or put old ones
            // back over the user's.
            if (backupSettings.DestinationDeviceType != DestinationDeviceType)
            {
                backupSettings.OnDestinationDeviceTypeChanged(DestinationDeviceType);
            }
        }

        private void OnScheduleTypeChanged(Schedule newSchedule)
        {
            // Called both during loading and by the schedule dialog when the user picks another
            // schedule.
            if (job is FileBackupJob fileBackupJob)
            {
                fileBackupJob.Schedule = newSchedule;
                // A new context and validator are built each time because Schedule.GetValidator
                // picks the validator from the schedule it is given. Validating at once sets the
                // colour of the schedule button for the new schedule.
                backupScheduleEditContext = new EditContext(fileBackupJob.Schedule);
                backupScheduleEditContext.AddFluentValidation(ServiceProvider, true, Schedule.GetValidator(fileBackupJob.Schedule, UserTimeZoneProvider), backupScheduleValidator);
                backupScheduleEditContext.Validate();
            }
            else
            {
                throw new NotImplementedException($"{job.GetType()}");
            }
        }

        private async Task OnSaveAsync(MouseEventArgs args)
        {
            try
            {
                // Shows the loading overlay in the render tree for as long as the save runs.
                isSaving = true;

                // ensure all validation controls are triggered to display the error message if required
                jobOrSessionNameEditContext.Validate();

                // only try to save if validation passes
                if (saveButtonEditContext.Validate())
                {
                    using (var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                    {
                        // A job id means the job already exists on the server, so it is updated in
                        // place. Without one, a new job is created under the agent.
                        if (job.JobId != null)
                        {
                            await apiClient.UpdateJobAsync(job.JobId.Value, job: job);
                        }
                        else
                        {
                            // For a new job the toolbar box edits JobName, so the session name is
                            // synced with it before the create call.
                            FileBackupJob.Destination.SessionName = job.JobName;
                            var savedJob = await apiClient.CreateAgentJobAsync(AgentId, job: job);
                            // The returned id is stored on the job and in AgentJobId. The page
                            // then moves to the managed job's own address, and after that it
                            // renders as an existing job with the session name box.
                            job.JobId = savedJob.JobId;
                            AgentJobId = job.JobId.Value;
                            NavigationManager.NavigateTo(BaseAddressProvider.ToBaseRelativePath($"Agents/{AgentId}/Jobs/{AgentJobId}"));
                        }
                    }

                    // Shown only after a successful update or create. CloseAfter is in
                    // milliseconds, so the toast closes after seven seconds.
                    NotificationService.Instance.Show(new NotificationModel
                    {
                        Text = "Job saved successfully.",
                        ThemeColor = "success",
                        ShowIcon = true,
                        CloseAfter = 7000
                    });
                }
            }
            catch (Exception e)
            {
                await ErrorHandler.ProcessErrorAsync(e);
            }
            finally
            {
                // Runs on success, on failed validation and on error, so the overlay never stays
                // up.
                isSaving = false;
            }
        }

        /// <summary>
        /// Each tooltip takes three sequence numbers, from sequence to sequence + 2. For example,
        /// 160 uses 160 to 162, so callers leave gaps between the values they pass, and the next
        /// call passes 164.
        /// </summary>
        private static void AddValidationTooltip(RenderTreeBuilder builder, int sequence, Expression<Func<string>> field, string targetSelector)
        {
            builder.OpenComponent<ValidationTooltip<string>>(sequence);
            builder.AddAttribute(sequence + 1, "For", field);
            builder.AddAttribute(sequence + 2, "TargetSelector", targetSelector);
            builder.CloseComponent();
        }

        /// <summary>
        /// The sequence numbers are fixed literals tied to their place in the code, never computed,
        /// so that Blazor's diffing can match frames between renders. A new frame needs its own
        /// unused number.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (IsNew)
            {
                builder.OpenComponent<CustomPageTitle>(1);
                builder.AddAttribute(2, "Value", "New File Backup Job");
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<CustomPageTitle>(5);
                // job may still be null before loading ends, hence the null-conditional.
                builder.AddAttribute(6, "Value", job?.JobName);
                builder.CloseComponent();
            }

            builder.OpenComponent<Breadcrumbs>(8);
            // The trail goes to agents and groups, to this agent, and to the agent's jobs tab, and
            // ends with the current job. The agent name stays empty until the agent loads.
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(crumbs =>
            {
                crumbs.OpenComponent<Breadcrumb>(11);
                crumbs.AddAttribute(12, "Uri", BaseAddressProvider.ToAbsoluteUri("AgentsAndGroups"));
                crumbs.AddAttribute(13, "Title", "Agents and Groups");
                crumbs.CloseComponent();

                crumbs.OpenComponent<Breadcrumb>(15);
                crumbs.AddAttribute(16, "Uri", BaseAddressProvider.ToAbsoluteUri($"Agents/Details/{AgentId}"));
                crumbs.AddAttribute(17, "Title", agent?.FriendlyName);
                crumbs.CloseComponent();

                crumbs.OpenComponent<Breadcrumb>(19);
                crumbs.AddAttribute(20, "Uri", BaseAddressProvider.ToAbsoluteUri($"Agents/Details/{AgentId}#JobsTab"));
                crumbs.AddAttribute(21, "Title", "Jobs");
                // The "_top" target makes the jobs link load in the top-level window instead of
                // being handled inside the page.
                crumbs.AddAttribute(22, "Target", "_top");
                crumbs.CloseComponent();

                crumbs.OpenComponent<Breadcrumb>(24);
                crumbs.AddAttribute(25, "Title", IsNew ? "Create File Backup Job" : job?.JobName);
                crumbs.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "id", "BlazorBody");

            // A full-page overlay with a spinner covers the page while OnSaveAsync runs.
            if (isSaving)
            {
                builder.OpenElement(32, "div");
                builder.AddAttribute(33, "class", "loading-panel-wrapper body-content-offset");
                builder.AddMarkupContent(34, "<div class=\"loading-panel-overlay\"></div>");
                builder.OpenComponent<TelerikLoader>(35);
                builder.AddAttribute(36, "Type", LoaderType.InfiniteSpinner);
                builder.AddAttribute(37, "Size", "lg");
                builder.CloseComponent();
                builder.CloseElement();
            }

            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "job-toolbar");

            if (!isInitialDataLoadComplete)
            {
                builder.OpenComponent<MudBlazor.MudSkeleton>(45);
                builder.AddAttribute(46, "Class", "job-name-skeleton");
                builder.AddAttribute(47, "SkeletonType", MudBlazor.SkeletonType.Rectangle);
                builder.AddAttribute(48, "Animation", MudBlazor.Animation.Pulse);
                builder.CloseComponent();
            }
            else if (AgentJobId != 0 || IsNew)
            {
                builder.OpenComponent<TelerikForm>(51);
                builder.AddAttribute(52, "EditContext", jobOrSessionNameEditContext);
                builder.AddAttribute(53, "ValidationMessageType", Telerik.Blazor.FormValidationMessageType.Inline);
                builder.AddAttribute(54, "Class", "form-inline");
                builder.AddAttribute(55, "FormValidation", (RenderFragment)(validation =>
                {
                    validation.OpenComponent<FluentValidationValidator>(57);
                    // A fresh validator instance is built on each render and passed to the form's
                    // validator component.
                    validation.AddAttribute(58, "Validator", new FileBackupJob.FileBackupJobValidator(JobHelper, UserTimeZoneProvider));
                    validation.AddAttribute(59, "DisableAssemblyScanning", true);
                    validation.CloseComponent();
                }));
                builder.AddAttribute(61, "FormItems", (RenderFragment)(items =>
                {
                    // An existing managed job edits its destination's session name, while a new
                    // job edits JobName, which OnSaveAsync copies into the session name at create
                    // time.
                    if (AgentJobId != 0)
                    {
                        items.OpenComponent<FormItem>(64);
                        items.AddAttribute(65, "Field", "Destination.SessionName");
                        items.AddAttribute(66, "Class", "form-inline");
                        items.AddAttribute(67, "Template", (RenderFragment)(template =>
                        {
                            template.OpenComponent<TelerikTextBox>(69);
                            template.AddAttribute(70, "Id", "Name");
                            template.AddAttribute(71, "Class", "form-inline text-large");
                            template.AddAttribute(72, "Enabled", canEditJobs);
                            template.AddAttribute(73, "Value", FileBackupJob.Destination.SessionName);
                            // ValueChanged writes straight into the job; ValueExpression tells the
                            // form and the tooltip which field the value belongs to, so its
                            // messages show up.
                            template.AddAttribute(74, "ValueChanged", EventCallback.Factory.Create<string>(this, value => FileBackupJob.Destination.SessionName = value));
                            template.AddAttribute(75, "ValueExpression", (Expression<Func<string>>)(() => FileBackupJob.Destination.SessionName));
                            template.CloseComponent();
                            AddValidationTooltip(template, 77, () => FileBackupJob.Destination.SessionName, "#Name");
                        }));
                        items.CloseComponent();
                    }
                    else
                    {
                        items.OpenComponent<FormItem>(83);
                        items.AddAttribute(84, "Field", "JobName");
                        items.AddAttribute(85, "Class", "form-inline");
                        items.AddAttribute(86, "Template", (RenderFragment)(template =>
                        {
                            template.OpenComponent<TelerikTextBox>(88);
                            template.AddAttribute(89, "Id", "Name");
                            template.AddAttribute(90, "Class", "form-inline text-large");
                            template.AddAttribute(91, "Enabled", canEditJobs);
                            template.AddAttribute(92, "Value", job.JobName);
                            template.AddAttribute(93, "ValueChanged", EventCallback.Factory.Create<string>(this, value => job.JobName = value));
                            template.AddAttribute(94, "ValueExpression", (Expression<Func<string>>)(() => job.JobName));
                            template.CloseComponent();
                            AddValidationTooltip(template, 96, () => job.JobName, "#Name");
                        }));
                        items.CloseComponent();
                    }
                }));
                builder.AddAttribute(102, "FormButtons", (RenderFragment)(buttons => { }));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(105, "span");
                builder.AddAttribute(106, "id", "Name");
                builder.AddAttribute(107, "class", "text-large");
                builder.AddContent(108, FileBackupJob.Destination.SessionName);
                builder.CloseElement();
            }

            // Before loading ends, a disabled placeholder stands in for the destination button: a
            // new job gets a red empty button, and an existing job gets one with a skeleton
            // inside.
            if (!isInitialDataLoadComplete)
            {
                if (IsNew)
                {
                    builder.OpenComponent<TelerikButton>(112);
                    builder.AddAttribute(113, "Icon", "fas fa-archive icon-large");
                    builder.AddAttribute(114, "Class", "button-large text-danger");
                    builder.AddAttribute(115, "Enabled", false);
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<TelerikButton>(118);
                    builder.AddAttribute(119, "Icon", "fas fa-archive icon-large");
                    builder.AddAttribute(120, "Class", "button-tall");
                    builder.AddAttribute(121, "Enabled", false);
                    builder.AddAttribute(122, "ChildContent", (RenderFragment)(content =>
                    {
                        content.OpenComponent<MudBlazor.MudSkeleton>(124);
                        content.AddAttribute(125, "Height", "33.5px");
                        content.AddAttribute(126, "Width", "200px");
                        content.AddAttribute(127, "Style", "display: inline-block; vertical-align: middle;");
                        content.AddAttribute(128, "SkeletonType", MudBlazor.SkeletonType.Rectangle);
                        content.AddAttribute(129, "Animation", MudBlazor.Animation.Pulse);
                        content.CloseComponent();
                    }));
                    builder.CloseComponent();
                }
            }
            else
            {
                builder.OpenComponent<TelerikForm>(133);
                builder.AddAttribute(134, "EditContext", destinationDeviceEditContext);
                builder.AddAttribute(135, "ValidationMessageType", Telerik.Blazor.FormValidationMessageType.Inline);
                builder.AddAttribute(136, "Class", "form-inline");
                builder.AddAttribute(137, "FormValidation", (RenderFragment)(validation =>
                {
                    validation.OpenComponent<FluentValidationValidator>(139);
                    validation.AddAttribute(140, "Validator", new DestinationDevice.DestinationDeviceValidator(JobHelper));
                    validation.AddAttribute(141, "DisableAssemblyScanning", true);
                    validation.CloseComponent();
                }));
                builder.AddAttribute(143, "FormItems", (RenderFragment)(items =>
                {
                    items.OpenComponent<FormItem>(145);
                    items.AddAttribute(146, "Class", "form-inline");
                    items.AddAttribute(147, "Template", (RenderFragment)(template =>
                    {
                        template.OpenComponent<TelerikButton>(149);
                        template.AddAttribute(150, "Id", "DestinationDevice");
                        template.AddAttribute(151, "Icon", "fas fa-archive icon-large");
                        template.AddAttribute(152, "Title", " ");
                        // Validate runs on every render and picks the style. A valid destination
                        // gives "button-tall"; an invalid one with no path gives "button-large
                        // text-danger"; an invalid one with a path gives "button-tall
                        // text-danger".
                        template.AddAttribute(153, "Class", destinationDeviceEditContext.Validate() ? "button-tall" : string.IsNullOrEmpty(DestinationDeviceFullPath) ? "button-large text-danger" : "button-tall text-danger");
                        template.AddAttribute(154, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => destinationDeviceWindowVisible = true));
                        // The button text is the full destination path worked out by
                        // DestinationDeviceFullPath.
                        template.AddAttribute(155, "ChildContent", (RenderFragment)(content => content.AddContent(157, DestinationDeviceFullPath)));
                        template.CloseComponent();
                        // Path and media name each get a tooltip anchored to the same button, so
                        // an error in either one shows there.
                        AddValidationTooltip(template, 160, () => FileBackupJob.Destination.Path, "#DestinationDevice");
                        AddValidationTooltip(template, 164, () => FileBackupJob.Destination.MediaName, "#DestinationDevice");
                    }));
                    items.CloseComponent();
                }));
                builder.AddAttribute(169, "FormButtons", (RenderFragment)(buttons => { }));
                builder.CloseComponent();
            }

            builder.OpenComponent<TelerikButton>(172);
            builder.AddAttribute(173, "Id", "JobSettings");
            builder.AddAttribute(174, "Icon", "k-icon k-font-icon k-i-gear icon-large");
            // The && short-circuit keeps the job from being read before it is loaded. Settings can
            // be opened only once a destination path is set.
            builder.AddAttribute(175, "Enabled", isInitialDataLoadComplete && !string.IsNullOrEmpty(FileBackupJob.Destination.Path));
            // Before loading the context is null, and the button takes the plain style instead of
            // being validated.
            builder.AddAttribute(176, "Class", backupSettingsEditContext == null || backupSettingsEditContext.Validate() ? "button-large" : "button-large text-danger");
            builder.AddAttribute(177, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => backupSettingsWindowVisible = true));
            builder.CloseComponent();

            builder.OpenComponent<TelerikButton>(179);
            builder.AddAttribute(180, "Id", "JobSchedule");
            builder.AddAttribute(181, "Icon", "k-icon k-font-icon k-i-calendar icon-large");
            builder.AddAttribute(182, "Enabled", isInitialDataLoadComplete);
            builder.AddAttribute(183, "Class", backupScheduleEditContext == null || backupScheduleEditContext.Validate() ? "button-large" : "button-large text-danger");
            builder.AddAttribute(184, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => backupScheduleWindowVisible = true));
            builder.CloseComponent();

            if (AgentJobId != 0 || IsNew)
            {
                builder.OpenComponent<TelerikButton>(187);
                builder.AddAttribute(188, "Id", "Save");
                builder.AddAttribute(189, "Icon", "k-icon k-font-icon k-i-save icon-large");
                builder.AddAttribute(190, "ThemeColor", "primary");
                // The short-circuit again guards job, which is null before loading. Saving also
                // needs the edit permission.
                builder.AddAttribute(191, "Enabled", isInitialDataLoadComplete && (job.JobId.HasValue || IsNew) && canEditJobs);
                builder.AddAttribute(192, "Class", "button-large");
                builder.AddAttribute(193, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSaveAsync));
                builder.CloseComponent();

                if (isInitialDataLoadComplete)
                {
                    // This form has no fields. It exists so that the Validate call in OnSaveAsync
                    // runs the full job validator and the summary lists every error.
                    builder.OpenComponent<TelerikForm>(196);
                    builder.AddAttribute(197, "EditContext", saveButtonEditContext);
                    builder.AddAttribute(198, "ValidationMessageType", Telerik.Blazor.FormValidationMessageType.Inline);
                    builder.AddAttribute(199, "FormValidation", (RenderFragment)(validation =>
                    {
                        validation.OpenComponent<FluentValidationValidator>(201);
                        validation.AddAttribute(202, "Validator", new FileBackupJob.FileBackupJobValidator(JobHelper, UserTimeZoneProvider));
                        validation.AddAttribute(203, "DisableAssemblyScanning", true);
                        validation.CloseComponent();
                        validation.OpenComponent<TelerikValidationSummary>(205);
                        validation.CloseComponent();
                    }));
                    builder.AddAttribute(207, "FormItems", (RenderFragment)(items => { }));
                    builder.AddAttribute(208, "FormButtons", (RenderFragment)(buttons => { }));
                    builder.CloseComponent();
                }
            }

            builder.CloseElement();

            if (!isInitialDataLoadComplete)
            {
                builder.OpenComponent<MudBlazor.MudSkeleton>(213);
                builder.AddAttribute(214, "Height", "250px");
                builder.AddAttribute(215, "Width", "100%");
                builder.AddAttribute(216, "SkeletonType", MudBlazor.SkeletonType.Rectangle);
                builder.AddAttribute(217, "Animation", MudBlazor.Animation.Pulse);
                builder.CloseComponent();
            }
            else
            {
                // The cascading values are marked fixed, so the dialogs below receive them once
                // and do not subscribe to later changes.
                builder.OpenComponent<CascadingValue<IErrorHandler>>(220);
                builder.AddAttribute(221, "Value", ErrorHandler);
                builder.AddAttribute(222, "IsFixed", true);
                builder.AddAttribute(223, "ChildContent", (RenderFragment)(errorHandlerContent =>
                {
                    errorHandlerContent.OpenComponent<CascadingValue<IBaseAddressProvider>>(225);
                    errorHandlerContent.AddAttribute(226, "Value", BaseAddressProvider);
                    errorHandlerContent.AddAttribute(227, "IsFixed", true);
                    errorHandlerContent.AddAttribute(228, "ChildContent", (RenderFragment)(baseAddressContent =>
                    {
                        baseAddressContent.OpenComponent<CascadingValue<ICookieProvider>>(230);
                        baseAddressContent.AddAttribute(231, "Value", CookieProvider);
                        baseAddressContent.AddAttribute(232, "IsFixed", true);
                        baseAddressContent.AddAttribute(233, "ChildContent", (RenderFragment)(cookieContent =>
                        {
                            cookieContent.OpenComponent<CascadingValue<Agent>>(235);
                            cookieContent.AddAttribute(236, "Value", agent);
                            cookieContent.AddAttribute(237, "IsFixed", true);
                            cookieContent.AddAttribute(238, "ChildContent", (RenderFragment)(agentContent =>
                            {
                                // A connected agent gets the live destination browser and file
                                // system browser. An offline agent gets the offline browser and a
                                // file selection manager; both kinds write into the same
                                // Destination and Selections.
                                if (agent.Connected)
                                {
                                    agentContent.OpenComponent<DestinationBrowser>(241);
                                    agentContent.AddAttribute(242, "Editable", (job.JobId.HasValue || IsNew) && canEditJobs);
                                    agentContent.AddAttribute(243, "EditContext", destinationDeviceEditContext);
                                    // After the destination changes, OnDestinationDeviceChanged
                                    // pushes the new device type to the captured browser and
                                    // settings components.
                                    agentContent.AddAttribute(244, "DestinationDeviceChanged", EventCallback.Factory.Create<DestinationDevice>(this, OnDestinationDeviceChanged));
                                    agentContent.AddAttribute(245, "DestinationDeviceType", DestinationDeviceType);
                                    agentContent.AddAttribute(246, "Context", FileBackupJob.Destination);
                                    agentContent.AddAttribute(247, "ContextChanged", EventCallback.Factory.Create<DestinationDevice>(this, value => FileBackupJob.Destination = value));
                                    agentContent.AddAttribute(248, "Visible", destinationDeviceWindowVisible);
                                    agentContent.AddAttribute(249, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => destinationDeviceWindowVisible = value));
                                    // The captured reference is what OnDestinationDeviceChanged
                                    // uses to reach this browser.
                                    agentContent.AddComponentReferenceCapture(250, component => destinationBrowser = (DestinationBrowser)component);
                                    agentContent.CloseComponent();

                                    agentContent.OpenComponent<FileSystemBrowser>(253);
                                    agentContent.AddAttribute(254, "Editable", (job.JobId.HasValue || IsNew) && canEditJobs);
                                    agentContent.AddAttribute(255, "Selections", FileBackupJob.Selections);
                                    agentContent.AddAttribute(256, "SelectionsChanged", EventCallback.Factory.Create<IList<BackupSourceSelection>>(this, value => FileBackupJob.Selections = value));
                                    agentContent.CloseComponent();
                                }
                                else
                                {
                                    agentContent.OpenComponent<OfflineDestinationBrowser>(259);
                                    agentContent.AddAttribute(260, "Editable", (job.JobId.HasValue || IsNew) && canEditJobs);
                                    agentContent.AddAttribute(261, "EditContext", destinationDeviceEditContext);
                                    agentContent.AddAttribute(262, "DestinationDeviceChanged", EventCallback.Factory.Create<DestinationDevice>(this, OnDestinationDeviceChanged));
                                    agentContent.AddAttribute(263, "DestinationDeviceType", DestinationDeviceType);
                                    agentContent.AddAttribute(264, "Context", FileBackupJob.Destination);
                                    agentContent.AddAttribute(265, "ContextChanged", EventCallback.Factory.Create<DestinationDevice>(this, value => FileBackupJob.Destination = value));
                                    agentContent.AddAttribute(266, "Visible", destinationDeviceWindowVisible);
                                    agentContent.AddAttribute(267, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => destinationDeviceWindowVisible = value));
                                    agentContent.AddComponentReferenceCapture(268, component => offlineDestinationBrowser = (OfflineDestinationBrowser)component);
                                    agentContent.CloseComponent();

                                    agentContent.OpenComponent<OfflineFileSelectionManager>(271);
                                    agentContent.AddAttribute(272, "Editable", (job.JobId.HasValue || IsNew) && canEditJobs);
                                    agentContent.AddAttribute(273, "Selections", FileBackupJob.Selections);
                                    agentContent.AddAttribute(274, "SelectionsChanged", EventCallback.Factory.Create<IList<BackupSourceSelection>>(this, value => FileBackupJob.Selections = value));
                                    agentContent.CloseComponent();
                                }

                                // The settings dialog receives the destination and its device type
                                // as well as the settings, because its options depend on the
                                // device type.
                                agentContent.OpenComponent<BackupSettingsComponent>(277);
                                agentContent.AddAttribute(278, "Editable", (job.JobId.HasValue || IsNew) && canEditJobs);
                                agentContent.AddAttribute(279, "EditContext", backupSettingsEditContext);
                                agentContent.AddAttribute(280, "DestinationDevice", FileBackupJob.Destination);
                                agentContent.AddAttribute(281, "DestinationDeviceType", DestinationDeviceType);
                                agentContent.AddAttribute(282, "MinimumHeight", 222);
                                agentContent.AddAttribute(283, "Context", FileBackupJob.Settings);
                                agentContent.AddAttribute(284, "ContextChanged", EventCallback.Factory.Create<JobBackupSettings>(this, value => FileBackupJob.Settings = value));
                                agentContent.AddAttribute(285, "Visible", backupSettingsWindowVisible);
                                agentContent.AddAttribute(286, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => backupSettingsWindowVisible = value));
                                // OnDestinationDeviceChanged uses this reference, so the settings
                                // dialog must have rendered before a destination change arrives.
                                agentContent.AddComponentReferenceCapture(287, component => backupSettings = (BackupSettingsComponent)component);
                                agentContent.CloseComponent();

                                agentContent.OpenComponent<BackupSchedule>(289);
                                agentContent.AddAttribute(290, "Editable", (job.JobId.HasValue || IsNew) && canEditJobs);
                                agentContent.AddAttribute(291, "EditContext", backupScheduleEditContext);
                                // OnContextChanged goes through OnScheduleTypeChanged, which also
                                // rebuilds the schedule context and validator. ContextChanged only
                                // writes the schedule back.
                                agentContent.AddAttribute(292, "OnContextChanged", EventCallback.Factory.Create<Schedule>(this, OnScheduleTypeChanged));
                                agentContent.AddAttribute(293, "MinimumHeight", 222);
                                agentContent.AddAttribute(294, "Context", FileBackupJob.Schedule);
                                agentContent.AddAttribute(295, "ContextChanged", EventCallback.Factory.Create<Schedule>(this, value => FileBackupJob.Schedule = value));
                                agentContent.AddAttribute(296, "Visible", backupScheduleWindowVisible);
                                agentContent.AddAttribute(297, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => backupScheduleWindowVisible = value));
                                agentContent.CloseComponent();
                            }));
                            cookieContent.CloseComponent();
                        }));
                        baseAddressContent.CloseComponent();
                    }));
                    errorHandlerContent.CloseComponent();
                }));
                builder.CloseComponent();
            }

            builder.CloseElement();

            // Page-scoped style overrides for the Telerik loader, cards and skeleton text used on
            // this page.
            builder.AddMarkupContent(304, "<style>\r\n    .k-loader-container {\r\n        z-index: 1;\r\n    }\r\n\r\n    .k-card {\r\n        border-style: unset;\r\n    }\r\n\r\n    .k-skeleton-text {\r\n        -webkit-transform: unset !important;\r\n        -ms-transform: unset !important;\r\n        transform: unset !important;\r\n    }\r\n</style>");
        }
    }
}
