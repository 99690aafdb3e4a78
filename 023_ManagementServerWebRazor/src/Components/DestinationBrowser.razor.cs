/*
 * Shows a tree of backup destinations for the cascaded agent, with child folders loaded only when
 * a node is expanded. Setting the agent, base address provider or cookie provider starts a reload
 * of the root items through an API client. The reload only runs once all three are set and the
 * agent is connected. Expanding a node fetches its children once, with a semaphore so that
 * concurrent expansions load them only once. Clicking a node writes its path to Context and passes
 * it to the footer. Errors from loading, expanding or clicking go to the cascaded error handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using ManagementServer.Web.Razor.Abstractions;
using Microsoft.AspNetCore.Components;
using ManagementServer.Web.ApiClient;
using Microsoft.Extensions.Logging;
using ManagementServer.Web.Razor.Models;
using Telerik.Blazor.Components;
using Telerik.Blazor.Components.TreeView;
using Microsoft.AspNetCore.Components.Web;
using AgentModel = ManagementServer.Web.Common.Models.Agent;
using ManagementServer.Web.Common.Models.Jobs;

namespace ManagementServer.Web.Razor.Components
{
    public partial class DestinationBrowser : BaseDestinationBrowser, IDisposable
    {
        #region Fields

        private AgentModel agent;
        private ObservableCollection<TreeViewObjectViewModel> rootTreeViewItems;
        /// <summary>
        /// The maximum count of one lets only one OnExpand at a time fetch children, so two quick
        /// expansions cannot load the same node twice.
        /// </summary>
        private readonly SemaphoreSlim semaphoreSlim = new SemaphoreSlim(initialCount: 1, 1);
        private bool disposed;
        /// <summary>
        /// Starts true and is set back to true on each reload. It becomes false only after roots
        /// are available, so early returns in GetRootItems leave it true.
        /// </summary>
        private bool isLoading = true;
        private IBaseAddressProvider baseAddressProvider;
        private ICookieProvider cookieProvider;

        #endregion

        #region Properties

        [CascadingParameter]
        public override AgentModel Agent
        {
            get => agent;

            set
            {
                if (agent != value)
                {
                    agent = value;
                    // Clearing the roots makes GetRootItems fetch again for the new agent instead
                    // of keeping the previous agent's tree.
                    rootTreeViewItems = null;
                    // The reload is queued through InvokeAsync and not awaited, so the setter
                    // returns at once. Errors are handled inside GetRootItems.
                    InvokeAsync(CascadingParametersChanged);
                }
            }
        }

        [Inject]
        private IMapper Mapper { get; set; }

        [Inject]
        private ILogger<DestinationBrowser> Logger { get; set; }

        [CascadingParameter]
        private IErrorHandler ErrorHandler { get; set; }

        [Inject]
        private IApiClientFactory ApiClientFactory { get; set; }

        [CascadingParameter]
        private IBaseAddressProvider BaseAddressProvider
        {
            get => baseAddressProvider;

            set
            {
                if (baseAddressProvider != value)
                {
                    baseAddressProvider = value;
                    // Unlike the Agent setter, this keeps any loaded roots, so the reload fetches
                    // nothing if roots already exist and only updates the loading state and
                    // render.
                    InvokeAsync(CascadingParametersChanged);
                }
            }
        }

        [CascadingParameter]
        private ICookieProvider CookieProvider
        {
            get => cookieProvider;

            set
            {
                if (cookieProvider != value)
                {
                    cookieProvider = value;
                    InvokeAsync(CascadingParametersChanged);
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The disposed flag makes repeat calls do nothing, so the semaphore is disposed only once.
        /// </summary>
        public virtual void Dispose()
        {
            if (disposed)
            {
                return;
            }

            disposed = true;
            semaphoreSlim.Dispose();
        }

        private async Task CascadingParametersChanged()
        {
            await GetRootItems(agent);
        }

        private async Task GetRootItems(AgentModel agent)
        {
            try
            {
                isLoading = true;

                // Each early return skips StateHasChanged and leaves isLoading true until a later
                // parameter change supplies what is missing.
                if (agent == null || !agent.Connected)
                {
                    return;
                }

                if (BaseAddressProvider == null)
                {
                    return;
                }

                if (CookieProvider == null)
                {
                    return;
                }

                // Roots are fetched only once per agent. A change of agent clears the tree so
                // it is loaded again.
                if (rootTreeViewItems == null)
                {
                    using (var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                    {
                        var result = await apiClient.BackupDestinationsAsync(agent.AgentId);
                        rootTreeViewItems = Mapper.Map<ICollection<BackupDestination>, ObservableCollection<TreeViewObjectViewModel>>(result.Value);
                    }
                }

                isLoading = false;

                // An explicit render is needed because the reload starts from property setters
                // rather than from a component event.
                StateHasChanged();
            }
            catch (Exception e)
            {
                await ErrorHandler.ProcessErrorAsync(e);
            }
        }

        private async Task OnExpand(TreeViewExpandEventArgs args)
        {
            try
            {
                if (!args.Expanded)
                {
                    return;
                }

                var treeViewObjectViewModel = args.Item as TreeViewObjectViewModel;

                // This quick check avoids waiting on the semaphore for nodes that are already
                // loaded.
                if (treeViewObjectViewModel.LoadedChildren == true)
                {
                    return;
                }

                isLoading = true;

                await semaphoreSlim.WaitAsync();

                try
                {
                    // Checked again after taking the semaphore, because another expansion may have
                    // loaded this node while this call was waiting.
                    if (treeViewObjectViewModel.LoadedChildren == true)
                    {
                        isLoading = false;
                        return;
                    }

                    Logger.LogDebug($"Expanding tree with path '{treeViewObjectViewModel.Path}'...");

                    ODataValueOfIEnumerableOfBackupDestination result;

                    try
                    {
                        using (var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                        {
                            // Children are requested by the node's path under the current agent.
                            result = await apiClient.BackupDestinationsAsync(Agent.AgentId, treeViewObjectViewModel.Path);
                        }
                    }
                    catch (ApiException<ProblemDetails> e)
                    {
                        // This occurs when a folder is expanded, but it requires authentication they do not provide. Not much we can do.
                        if (e.StatusCode != 500)
                        {
                            // Only status 500 is treated as an unreadable folder. Any other status
                            // goes to the outer catch and the error handler.
                            throw;
                        }

                        // An empty result lets the node show as loaded with no children instead of
                        // failing the expansion.
                        result = new ODataValueOfIEnumerableOfBackupDestination { Value = new List<BackupDestination>() };
                    }

                    treeViewObjectViewModel.Children = Mapper.Map<ICollection<BackupDestination>, ObservableCollection<TreeViewObjectViewModel>>(result.Value);
                    // Marked as loaded, so later expansions return early without calling the API.
                    treeViewObjectViewModel.LoadedChildren = true;

                    if (result.Value.Count == 0)
                    {
                        // With no children, the node is marked as a leaf. For example, an empty
                        // folder, or one that failed with status 500, stops offering expansion.
                        treeViewObjectViewModel.HasChildren = false;
                    }
                }
                finally
                {
                    // Released in finally, so a failed fetch does not block all later expansions.
                    semaphoreSlim.Release();
                }

                // This line is skipped when an exception goes to the catch, so isLoading stays
                // true after a failed expansion.
                isLoading = false;
            }
            catch (Exception e)
            {
                await ErrorHandler.ProcessErrorAsync(e);
            }
        }

        private async Task OnClicked(TreeViewItemClickEventArgs args)
        {
            try
            {
                var treeViewObjectViewModel = args.Item as TreeViewObjectViewModel;
                // The clicked node's path becomes the selected path before the footer is told
                // about the change.
                Context.Path = treeViewObjectViewModel.Path;

                await DestinationBrowserFooter.OnPathChanged(Context.Path);
            }
            catch (Exception e)
            {
                await ErrorHandler.ProcessErrorAsync(e);
            }
        }

        #endregion
    }
}
