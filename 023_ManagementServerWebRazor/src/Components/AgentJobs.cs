/*
 * Shows one agent's jobs in a Telerik grid. The render tree is built by hand in BuildRenderTree
 * rather than from Razor markup. On initialization the component reads the signed-in user's edit
 * right, then loads the agent's jobs once through an API client made from the cookie and
 * base-address parameters; a loader overlay covers the grid until that load succeeds. Everything
 * is wrapped in a CustomErrorBoundary whose reference is captured into errorHandler, and load and
 * delete failures are passed to it. Adding a job opens a modal form that navigates to a creation
 * page, while deleting calls the API and then drops the row from the local list.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;
using Microsoft.JSInterop;
using ManagementServer.Web.ApiClient;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Mapping;
using ManagementServer.Web.Razor.Models;
using ManagementServer.Web.Razor.Models.Users;
using Telerik.Blazor;
using Telerik.Blazor.Common;
using Telerik.Blazor.Components;
using Telerik.FontIcons;

namespace ManagementServer.Web.Razor.Components
{
    public class AgentJobs : ComponentBase
    {
        [Inject]
        private IWebHostEnvironment webHostEnvironment { get; set; }

        /// <summary>
        /// Not injected: it is set by the component reference capture in BuildRenderTree to the
        /// CustomErrorBoundary that wraps the grid.
        /// </summary>
        private IErrorHandler errorHandler;

        /// <summary>
        /// Comes from the user's claims in OnInitializedAsync and enables both the Add Job toolbar
        /// button and every row's Delete button.
        /// </summary>
        private bool canEditJobs;

        /// <summary>
        /// Null until the initial load. The grid is bound to this same collection, so
        /// DeleteJobHandler removes rows from it directly.
        /// </summary>
        private ICollection<Job> jobs;
        [Inject] 
        private OdataTypeToJobTypeMap odataTypeToJobTypeMap { get; set; }

        /// <summary>
        /// Model for the new-job form. Its JobType starts as the display name mapped from
        /// FileBackupJob, which is also the only entry the drop-down offers.
        /// </summary>
        private NewJobModel newJob;
        
        /// <summary>
        /// Drives the modal window's Visible attribute. AddJob sets it and OnCancel clears it.
        /// </summary>
        bool newJobWindowVisible;
        protected override async Task OnInitializedAsync()
        {
            try
            {
                var authenticatedUser = new AuthenticatedUser((await AuthenticationStateProvider.GetAuthenticationStateAsync()).User);
                this.canEditJobs = authenticatedUser.CanEditJobs;
                this.newJob = new NewJobModel() {JobType = odataTypeToJobTypeMap[typeof(FileBackupJob)]};
                
                // Guards against a repeat query: the API is called only while no jobs are held and
                // no load has completed.
                if (this.jobs == null && !this.isInitialDataLoadComplete)
                {
                    // A fresh client is created for this call and disposed as soon as the jobs are
                    // read.
                    using (var apiClient = ApiClientFactory.CreateClient(this.BaseAddressProvider, this.CookieProvider))
                    {
                        var query = await apiClient.GetJobsByAgentIdAsync(this.AgentId);
                        this.jobs = query.Value;
                    }

                    // Set only after a successful read. If the call throws, the flag stays false
                    // and the loader overlay stays visible.
                    this.isInitialDataLoadComplete = true;
                    // Asks for a re-render so the grid gets the loaded jobs and the loader hides.
                    await this.InvokeAsync(this.StateHasChanged);
                }
            }
            catch (Exception ex)
            {
                await this.errorHandler.ProcessErrorAsync($"Failed to get jobs for agent id {this.AgentId}.", ex);
            }
        }
        
        /// <summary>
        /// Gives the grid its starting state, sorted by JobName ascending. The Member string must
        /// match the Job property name for the sort to apply.
        /// </summary>
        private void OnGridStateInitHandler(GridStateEventArgs<Job> args)
        {
            GridState<Job> state = new GridState<Job>()
            {
                SortDescriptors = new List<Telerik.DataSource.SortDescriptor>()
                {
                    new Telerik.DataSource.SortDescriptor { Member = "JobName", SortDirection = Telerik.DataSource.ListSortDirection.Ascending}
                }
            }; 
            args.GridState = state;
        }
        
        /// <summary>
        /// Negated to give the loader's Visible attribute.
        /// </summary>
        private bool isInitialDataLoadComplete;
        [Inject]
        public IApiClientFactory ApiClientFactory { get; set; }

        /// <summary>
        /// Used for the jobs query and in every navigation path this component builds.
        /// </summary>
        [Parameter]
        public Int64 AgentId { get; set; }

        /// <summary>
        /// Passed, with BaseAddressProvider, to ApiClientFactory.CreateClient for each API call.
        /// </summary>
        [Parameter]
        public ICookieProvider CookieProvider { get; set; }

        /// <summary>
        /// Also turns the relative paths built here into base-relative paths for navigation and
        /// links.
        /// </summary>
        [Parameter]
        public IBaseAddressProvider BaseAddressProvider { get; set; }
        
        /// <summary>
        /// Forwarded to the error boundary as its ContactUrl.
        /// </summary>
        [Parameter]
        public string ErrorContactUrl { get; set; }
        
        [Inject] 
        public NavigationManager NavigationManager { get; set; }

        [Inject] private AuthenticationStateProvider AuthenticationStateProvider { get; set; }

        /// <summary>
        /// Only shows the window. No job is created until the form is submitted.
        /// </summary>
        private void AddJob()
        {
            this.newJobWindowVisible = true;
        }

        /// <summary>
        /// Runs on valid submit and ignores the chosen JobType: it always goes to the file backup
        /// creation page. For AgentId 42 the path is "Agents/42/CreateFileBackupJob", made
        /// base-relative.
        /// </summary>
        private void OnSave()
        {
            NavigationManager.NavigateTo(
                this.BaseAddressProvider.ToBaseRelativePath(
                    String.Format("Agents/{0}/CreateFileBackupJob", this.AgentId)));
        }

        /// <summary>
        /// Hides the window and leaves newJob as it was, so the last selection stays if the window
        /// is opened again.
        /// </summary>
        private void OnCancel()
        {
            this.newJobWindowVisible = false;
        }

        /// <summary>
        /// Raised by the grid's Delete command after the user confirms. args.Item is the Job of
        /// that row.
        /// </summary>
        private async Task DeleteJobHandler(GridCommandEventArgs args)
        {
            try
            {
                var job = args.Item as Job;
                
                using (var apiClient = ApiClientFactory.CreateClient(this.BaseAddressProvider, this.CookieProvider))
                {
                    // JobId.Value is present here because the Delete button is rendered only for
                    // jobs that have a JobId.
                    await apiClient.DeleteAgentJobAsync(job.JobId.Value);
                }

                // The local row is removed only after the server delete succeeds. If the call
                // throws, the row stays in the grid.
                this.jobs.Remove(job);
            }
            catch (Exception ex)
            {
                await this.errorHandler.ProcessErrorAsync("Failed to delete job.", ex);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Telerik components such as the window and drop-down need this root component as an
            // ancestor. It also makes the icons render as SVG.
            builder.OpenComponent<TelerikRootComponent>(0);
            builder.AddAttribute(1, "IconType", IconType.Svg);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(rootBuilder =>
            {
                rootBuilder.OpenComponent<CustomErrorBoundary>(3);
                rootBuilder.AddAttribute(4, "ContactUrl", this.ErrorContactUrl);
                // Detailed error output is shown only when the host runs in the Development
                // environment.
                rootBuilder.AddAttribute(5, "DetailedErrors", this.webHostEnvironment.IsDevelopment());
                rootBuilder.AddAttribute(6, "ChildContent", (RenderFragment)this.BuildJobsContent);
                // The reference is captured when the boundary renders and is stored for the
                // handlers to report errors through.
                rootBuilder.AddComponentReferenceCapture(7, component => this.errorHandler = (CustomErrorBoundary)component);
                rootBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildJobsContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "jobsGrid");
            builder.AddAttribute(2, "style", "position: relative; width: 100%; height: 100%;");

            builder.OpenComponent<TelerikLoaderContainer>(3);
            builder.AddAttribute(4, "OverlayThemeColor", "light");
            // The overlay stays up until the initial load completes.
            builder.AddAttribute(5, "Visible", !this.isInitialDataLoadComplete);
            builder.AddAttribute(6, "Text", (string)null);
            builder.AddAttribute(7, "Class", "initial-data-loader");
            builder.AddAttribute(8, "Template", (RenderFragment)(loaderBuilder =>
            {
                loaderBuilder.OpenComponent<TelerikLoader>(0);
                loaderBuilder.AddAttribute(1, "Type", LoaderType.InfiniteSpinner);
                loaderBuilder.AddAttribute(2, "Size", "lg");
                loaderBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            // The window is modal, and its body is the new-job form built by BuildNewJobForm.
            builder.OpenComponent<TelerikWindow>(9);
            builder.AddAttribute(10, "Visible", this.newJobWindowVisible);
            builder.AddAttribute(11, "Modal", true);
            builder.AddAttribute(12, "WindowTitle", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.AddMarkupContent(0, "<strong>New Job</strong>");
            }));
            builder.AddAttribute(13, "WindowContent", (RenderFragment)this.BuildNewJobForm);
            builder.CloseComponent();

            // The grid shows pages of 10 rows and offers sorting, menu filtering, column resizing,
            // reordering and a column menu.
            builder.OpenComponent<TelerikGrid<Job>>(14);
            builder.AddAttribute(15, "Data", this.jobs);
            builder.AddAttribute(16, "Pageable", true);
            builder.AddAttribute(17, "Sortable", true);
            builder.AddAttribute(18, "Resizable", true);
            builder.AddAttribute(19, "Reorderable", true);
            builder.AddAttribute(20, "FilterMode", GridFilterMode.FilterMenu);
            builder.AddAttribute(21, "ShowColumnMenu", true);
            builder.AddAttribute(22, "PageSize", 10);
            builder.AddAttribute(23, "OnStateInit", EventCallback.Factory.Create<GridStateEventArgs<Job>>(this, this.OnGridStateInitHandler));
            // With ConfirmDelete on, the grid asks the user before raising OnDelete.
            builder.AddAttribute(24, "ConfirmDelete", true);
            builder.AddAttribute(25, "OnDelete", EventCallback.Factory.Create<GridCommandEventArgs>(this, this.DeleteJobHandler));
            builder.AddAttribute(26, "GridToolBar", (RenderFragment)this.BuildGridToolBar);
            builder.AddAttribute(27, "GridColumns", (RenderFragment)this.BuildGridColumns);
            builder.CloseComponent();

            builder.CloseElement();
        }

        private void BuildNewJobForm(RenderTreeBuilder builder)
        {
            builder.OpenComponent<EditForm>(0);
            builder.AddAttribute(1, "Model", this.newJob);
            // OnValidSubmit fires only after DataAnnotationsValidator finds newJob valid.
            builder.AddAttribute(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, this.OnSave));
            builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
            {
                formBuilder.OpenComponent<DataAnnotationsValidator>(0);
                formBuilder.CloseComponent();
                formBuilder.OpenComponent<ValidationSummary>(1);
                formBuilder.CloseComponent();

                formBuilder.OpenElement(2, "div");
                formBuilder.AddAttribute(3, "class", "form-row");
                formBuilder.AddMarkupContent(4, "<label for=\"jobType\">Job type:</label>");
                formBuilder.OpenComponent<TelerikDropDownList<string, string>>(5);
                formBuilder.AddAttribute(6, "Id", "jobType");
                // The drop-down offers a single job type, the name mapped from FileBackupJob.
                formBuilder.AddAttribute(7, "Data", new List<string>() { odataTypeToJobTypeMap[typeof(FileBackupJob)] });
                formBuilder.AddAttribute(8, "Value", this.newJob.JobType);
                // ValueChanged writes the choice back into newJob, and ValueExpression lets
                // validation link messages to that field.
                formBuilder.AddAttribute(9, "ValueChanged", EventCallback.Factory.Create<string>(this, value => this.newJob.JobType = value));
                formBuilder.AddAttribute(10, "ValueExpression", (Expression<Func<string>>)(() => this.newJob.JobType));
                formBuilder.AddAttribute(11, "DropDownListSettings", (RenderFragment)(settingsBuilder =>
                {
                    settingsBuilder.OpenComponent<DropDownListPopupSettings>(0);
                    settingsBuilder.AddAttribute(1, "Height", "Auto");
                    settingsBuilder.CloseComponent();
                }));
                formBuilder.CloseComponent();
                formBuilder.CloseElement();

                formBuilder.OpenElement(12, "div");
                formBuilder.AddAttribute(13, "class", "form-row form-buttons");
                formBuilder.OpenComponent<TelerikButton>(14);
                formBuilder.AddAttribute(15, "ThemeColor", "primary");
                formBuilder.AddAttribute(16, "ButtonType", ButtonType.Submit);
                formBuilder.AddAttribute(17, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(0, "OK")));
                formBuilder.CloseComponent();
                formBuilder.OpenComponent<TelerikButton>(18);
                formBuilder.AddAttribute(19, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, this.OnCancel));
                formBuilder.AddAttribute(20, "ButtonType", ButtonType.Button);
                formBuilder.AddAttribute(21, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(0, "Cancel")));
                formBuilder.CloseComponent();
                formBuilder.CloseElement();
            }));
            builder.CloseComponent();
        }

        private void BuildGridToolBar(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridCommandButton>(0);
            builder.AddAttribute(1, "Icon", FontIcon.Plus);
            builder.AddAttribute(2, "Enabled", this.canEditJobs);
            // The button is disabled when the user cannot edit jobs, and clicking it only opens
            // the new-job window.
            builder.AddAttribute(3, "OnClick", EventCallback.Factory.Create<GridCommandEventArgs>(this, this.AddJob));
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(0, "Add Job")));
            builder.CloseComponent();
        }

        private void BuildGridColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridColumn>(0);
            builder.AddAttribute(1, "Title", "Name");
            builder.AddAttribute(2, "Editable", false);
            builder.AddAttribute(3, "Template", (RenderFragment<object>)(context => cellBuilder =>
            {
                // The template receives the row as an object, so it is cast back to Job.
                var job = context as Job;
                cellBuilder.AddContent(0, job.JobName);
            }));
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(4);
            builder.AddAttribute(5, "Title", "Type");
            builder.AddAttribute(6, "Template", (RenderFragment<object>)(context => cellBuilder =>
            {
                var job = context as Job;
                // The type name is looked up by the job's runtime type. A type missing from the
                // map leaves the cell empty.
                if (odataTypeToJobTypeMap.ContainsKey(job.GetType()))
                {
                    cellBuilder.AddContent(0, odataTypeToJobTypeMap[job.GetType()]);
                }
            }));
            builder.CloseComponent();

            builder.OpenComponent<GridCommandColumn>(7);
            builder.AddAttribute(8, "ChildContent", (RenderFragment<object>)(context => cellBuilder =>
            {
                var job = context as Job;
                string jobKey;
                string jobSection;
                // Jobs with a JobId link under "Jobs/{JobId}". Other jobs link under
                // "UnmanagedJobs", keyed by ScheduleId if set and otherwise by JobName. For
                // example, AgentId 7 with no JobId and ScheduleId 3 gives
                // "Agents/7/UnmanagedJobs/3".
                if (job.JobId.HasValue)
                {
                    jobKey = job.JobId.Value.ToString();
                    jobSection = "Jobs";
                }
                else
                {
                    jobKey = job.ScheduleId.HasValue ? job.ScheduleId.Value.ToString() : job.JobName;
                    jobSection = "UnmanagedJobs";
                }

                string viewPath = this.BaseAddressProvider.ToBaseRelativePath(
                    String.Format("Agents/{0}/{1}/{2}", this.AgentId, jobSection, jobKey));

                // Only file backup jobs get a View link. It is a plain anchor styled with Telerik
                // button classes rather than a grid command.
                if (job is FileBackupJob)
                {
                    cellBuilder.OpenElement(0, "a");
                    cellBuilder.AddAttribute(1, "id", "View");
                    cellBuilder.AddAttribute(2, "class", "k-button k-button-solid k-rounded-md k-button-rectangle k-button-md k-button-solid-base");
                    cellBuilder.AddAttribute(3, "href", viewPath);
                    cellBuilder.AddMarkupContent(4, "<span class=\"k-button-icon k-icon k-font-icon k-i-eye\"></span>View");
                    cellBuilder.CloseElement();
                }

                // Only jobs with a JobId can be deleted. The "Delete" command makes the grid
                // confirm and then call DeleteJobHandler.
                if (job.JobId.HasValue)
                {
                    cellBuilder.OpenElement(5, "span");
                    cellBuilder.AddAttribute(6, "id", "delete");
                    cellBuilder.OpenComponent<GridCommandButton>(7);
                    cellBuilder.AddAttribute(8, "Command", "Delete");
                    cellBuilder.AddAttribute(9, "Icon", FontIcon.Trash);
                    cellBuilder.AddAttribute(10, "Enabled", this.canEditJobs);
                    cellBuilder.AddAttribute(11, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(0, "Delete")));
                    cellBuilder.CloseComponent();
                    cellBuilder.CloseElement();
                }
            }));
            builder.CloseComponent();
        }

    }
}
