/*
 * Runs a three-step wizard that creates an Amazon S3 compatible device on an agent from an
 * existing cloud storage account. On initialisation it loads the agent, and the grid then pages
 * accounts from the API with OData filter, sort, top and skip values. The grid's initial state
 * shares the selectedCloudStorageAccounts collection that OnStepChange reads when copying the
 * chosen account id into the model. NextClick and the wizard's own step change both go through
 * OnStepChange for validation. OnWizardFinish posts the model and navigates according to the
 * returned device status.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Agents.Devices;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Exceptions;
using ManagementServer.Web.Razor.Extensions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace ManagementServer.Web.Razor.Pages.Agents.Devices.AmazonS3Compatible
{
    [Authorize(Policy = "CanEditAgents")]
    [Route("/Agents/{AgentId:long}/CreateAmazonS3CompatibleDeviceFromExistingCloudStorageAccount")]
    public partial class CreateAmazonS3CompatibleDeviceFromExistingCloudStorageAccount
    {
        /// <summary>
        /// The request object that OnWizardFinish sends; CloudStorageAccountId is only set when the
        /// wizard moves to step 1.
        /// </summary>
        private readonly CreateAmazonS3CompatibleDeviceFromCloudStorageAccount model =
            new CreateAmazonS3CompatibleDeviceFromCloudStorageAccount { Name = "My Amazon S3 compatible device" };

        /// <summary>
        /// Starts at 10 from the constructor and is replaced whenever the grid reports a new page
        /// size.
        /// </summary>
        private int pageSize;
        /// <summary>
        /// Set only after the agent loads, so it stays false if that lookup throws.
        /// </summary>
        private bool isInitialDataLoadComplete;
        private Agent agent;
        /// <summary>
        /// True from construction until a grid read completes; ReadItems sets it back to true for
        /// each read.
        /// </summary>
        private bool showLoadingAnimation;
        /// <summary>
        /// Zero-based wizard step; only PreviousClick and NextClick change it here.
        /// </summary>
        private int currentWizardStepIndex;
        /// <summary>
        /// Created as a List in the constructor, which is what allows the cast to ICollection in
        /// OnGridStateInitHandler.
        /// </summary>
        private IEnumerable<AmazonS3CompatibleCloudStorageAccountViewModel> selectedCloudStorageAccounts;
        /// <summary>
        /// Used both to validate on step changes and again before creating the device.
        /// </summary>
        private TelerikForm deviceDetailsForm;

        public CreateAmazonS3CompatibleDeviceFromExistingCloudStorageAccount()
        {
            pageSize = 10;
            showLoadingAnimation = true;
            selectedCloudStorageAccounts = new List<AmazonS3CompatibleCloudStorageAccountViewModel>();
        }

        [Parameter]
        public long AgentId { get; set; }

        [CascadingParameter]
        private IBaseAddressProvider BaseAddressProvider { get; set; }

        [CascadingParameter]
        private IErrorHandler ErrorHandler { get; set; }

        [Inject]
        private IApiClientFactory ApiClientFactory { get; set; }

        [CascadingParameter]
        private DialogFactory Dialogs { get; set; }

        [Inject]
        private AutoMapper.IMapper Mapper { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [CascadingParameter]
        private ICookieProvider CookieProvider { get; set; }

        protected override async Task OnInitializedAsync()
        {
            try
            {
                using(ApiClient.IApiClient apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                    Agent retrievedAgent = await apiClient.GetAgentAsync(AgentId);
                    // A null agent becomes AgentIdNotFoundException, which the catch below reports
                    // with the agent id.
                    agent = retrievedAgent ?? throw new AgentIdNotFoundException(AgentId);
                }

                isInitialDataLoadComplete = true;

                await base.OnInitializedAsync();
            }
            catch(Exception ex)
            {
                await ErrorHandler.ProcessErrorAsync($"Failed to get agent with id {AgentId}.", ex);
            }
        }

        private void OnGridStateInitHandler(GridStateEventArgs<AmazonS3CompatibleCloudStorageAccountViewModel> args)
        {
            // Sorts by UserName ascending and gives the grid the same collection that OnStepChange
            // later inspects.
            GridState<AmazonS3CompatibleCloudStorageAccountViewModel> gridState =
                new GridState<AmazonS3CompatibleCloudStorageAccountViewModel>
                {
                    SortDescriptors = new List<Telerik.DataSource.SortDescriptor>()
                    {
                        new Telerik.DataSource.SortDescriptor { Member = nameof(CloudStorageAccount.UserName), SortDirection = Telerik.DataSource.ListSortDirection.Ascending },
                    },

                    SelectedItems = (ICollection<AmazonS3CompatibleCloudStorageAccountViewModel>)selectedCloudStorageAccounts
                };

            args.GridState = gridState;
        }

        private async Task ReadItems(GridReadEventArgs args)
        {
            try
            {
                showLoadingAnimation = true;

                Telerik.DataSource.DataSourceRequest request = args.Request;
                string filterString = request.ToODataFilterString<AmazonS3CompatibleCloudStorageAccountViewModel>();
                string orderByString = request.ToODataOrderByString<AmazonS3CompatibleCloudStorageAccountViewModel>();

                // A page size of zero or less leaves top null, so no row limit is sent.
                int? top = null;
                if(request.PageSize > 0)
                {
                    top = request.PageSize;
                }

                // An explicit Skip wins and negatives are clamped to 0; otherwise the page is
                // used, e.g. Page 3 with PageSize 10 gives skip 20; Page 0 leaves skip null.
                int? skip = null;
                if(request.Skip != 0)
                {
                    skip = Math.Max(request.Skip, 0);
                }
                else if(request.Page > 0)
                {
                    skip = (request.Page - 1) * request.PageSize;
                }

                // Limits the OData select to the three columns the grid needs, joined with commas.
                string selectedProperties = string.Join(',',
                    nameof(AmazonS3CompatibleCloudStorageAccountViewModel.CloudStorageAccountId),
                    nameof(AmazonS3CompatibleCloudStorageAccountViewModel.UserName),
                    nameof(AmazonS3CompatibleCloudStorageAccountViewModel.BackupDirectory));

                using(ApiClient.IApiClient apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                    // count: true makes the API return the total row count, which the grid needs
                    // for paging.
                    ApiClient.ODataValueOfIEnumerableOfAmazonS3CompatibleCloudStorageAccount result =
                        await apiClient.GetAmazonS3CompatibleCloudStorageAccountsAsync(
                            api_version: null,
                            select: selectedProperties,
                            expand: null,
                            filterString,
                            orderByString,
                            top,
                            skip,
                            count: true);

                    // Maps the API entities to view models; Total comes from the server count, not
                    // from the page size.
                    args.Data = Mapper.Map<IEnumerable<AmazonS3CompatibleCloudStorageAccount>, IEnumerable<AmazonS3CompatibleCloudStorageAccountViewModel>>(result.Value);
                    args.Total = result.Count;
                }

                showLoadingAnimation = false;
            }
            catch(Exception ex)
            {
                await ErrorHandler.ProcessErrorAsync("Failed to get the cloud storage accounts.", ex);
            }
        }

        private void PageSizeChangedHandler(int newPageSize)
        {
            pageSize = newPageSize;
        }

        private void OnStepChange(WizardStepChangeEventArgs args)
        {
            // Entering the details step requires a selected account; with none, the id is reset to
            // 0, the form is validated so its messages show, and the move is cancelled.
            if(args.TargetIndex == 1)
            {
                if(!selectedCloudStorageAccounts.Any())
                {
                    model.CloudStorageAccountId = 0;
                    deviceDetailsForm.IsValid();
                    args.IsCancelled = true;
                    return;
                }

                // Single throws if more than one account is selected; the exception is not caught
                // here.
                AmazonS3CompatibleCloudStorageAccountViewModel cloudStorageAccount = selectedCloudStorageAccounts.Single();
                model.CloudStorageAccountId = cloudStorageAccount.CloudStorageAccountId;
            }
            else if(args.TargetIndex == 2 && !deviceDetailsForm.IsValid())
            {
                // Moving to step 2 is blocked while the details form is invalid.
                args.IsCancelled = true;
                return;
            }
        }

        private void PreviousClick(int newStepIndex)
        {
            // Steps back one from the value passed in, e.g. 2 becomes 1.
            currentWizardStepIndex = newStepIndex - 1;
        }

        private void NextClick(int currentStepIndex)
        {
            // Builds its own event args so the Next button goes through the same checks as the
            // wizard; from step 0 the target is 1, and the index only advances if OnStepChange
            // does not cancel.
            WizardStepChangeEventArgs eventArgs = new WizardStepChangeEventArgs()
            {
                IsCancelled = false,
                TargetIndex = currentStepIndex + 1
            };

            OnStepChange(eventArgs);

            if(!eventArgs.IsCancelled)
            {
                currentWizardStepIndex = currentStepIndex + 1;
            }
        }

        private async Task OnWizardFinish()
        {
            try
            {
                // Validates again because finishing does not go through OnStepChange.
                if(!deviceDetailsForm.IsValid())
                {
                    return;
                }

                showLoadingAnimation = true;

                using(ApiClient.IApiClient apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                    Device createdDevice = await apiClient.CreateDeviceAsync(AgentId, prefer: null, model);

                    // A pending add or success reloads the agent details page fully, with a query
                    // flag that reports the new device.
                    if(createdDevice.StatusType == ManagementServer.Common.DeviceStatusType.AddDevicePending ||
                        createdDevice.StatusType == ManagementServer.Common.DeviceStatusType.Success)
                    {
                        NavigationManager.NavigateToWithQueryString(
                            BaseAddressProvider.ToAbsoluteUri($"Agents/Details/{AgentId}#DevicesTab"),
                            new NameValueCollection
                            {
                                { "NotifyDeviceCreatedSuccessfully", "true" }
                            },
                            forceLoad: true);
                    }
                    else
                    {
                        // Any other status is shown in an alert before the user is sent to the new
                        // device's page, using the AgentDeviceId the API returned.
                        await Dialogs.AlertAsync(createdDevice.Status, createdDevice.StatusType);
                        NavigationManager.NavigateTo(
                            BaseAddressProvider.ToBaseRelativePath($"Agents/{AgentId}/AmazonS3CompatibleDevice/{createdDevice.AgentDeviceId}"));
                    }
                }
            }
            catch(Exception ex)
            {
                await ErrorHandler.ProcessErrorAsync(ex);
            }
            finally
            {
                // Runs on early return, success or error, so the spinner is cleared and the page
                // re-renders.
                showLoadingAnimation = false;
                StateHasChanged();
            }
        }
    }
}
