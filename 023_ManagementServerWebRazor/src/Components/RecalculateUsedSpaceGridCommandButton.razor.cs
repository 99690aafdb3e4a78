/*
 * Drives a grid command button that asks the server API to recalculate the cloud storage accounts'
 * used space, then turns into a refresh button. Two flags hold its state: isRecalculating while
 * the call runs and recalculated after it succeeds. The icon, text, theme color, tooltip and click
 * action are all derived from these flags. After a success, the next click invokes the parent's
 * OnRecalculatedUsedSpace callback and resets the button.
 */
using ManagementServer.Web.Razor.Abstractions;
using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;

namespace ManagementServer.Web.Razor.Components
{
    public partial class RecalculateUsedSpaceGridCommandButton
    {
        private bool isRecalculating = false;
        /// <summary>
        /// Set only after a successful call; while true, a click refreshes through the parent
        /// instead of recalculating again.
        /// </summary>
        private bool recalculated = false;

        [Parameter]
        public bool Enabled { get; set; } = true;

        [Parameter]
        public EventCallback OnRecalculatedUsedSpace { get; set; }

        [CascadingParameter]
        internal IErrorHandler ErrorHandler { get; set; }

        [Inject]
        private IApiClientFactory ApiClientFactory { get; set; }

        [CascadingParameter]
        private IBaseAddressProvider BaseAddressProvider { get; set; }

        [CascadingParameter]
        private ICookieProvider CookieProvider { get; set; }

        private string Icon
        {
            get
            {
                return recalculated ? "k-icon k-font-icon k-i-arrow-rotate-cw-small" : "k-icon k-font-icon k-i-recalculate";
            }
        }

        private string Text
        {
            get
            {
                if (isRecalculating)
                {
                    return "Recalculating used space";
                }
                else if (recalculated)
                {
                    return "Recalculated used space";
                }
                else
                {
                    return "Recalculate used space";
                }
            }
        }

        private string ThemeColor
        {
            get
            {
                return recalculated ? "success" : "base";
            }
        }

        /// <summary>
        /// Reading this getter calls the chosen method, so each read starts that action and returns
        /// its task.
        /// </summary>
        private Task OnClick
        {
            get
            {
                return recalculated ? OnRecalculatedInternal() : Recalculate();
            }
        }

        private string Tooltip
        {
            get
            {
                if (isRecalculating)
                {
                    return "Recalculating...";
                }
                else if (recalculated)
                {
                    return "Refresh data.";
                }
                else
                {
                    return "Start to recalculate.";
                }
            }
        }


        private async Task Recalculate()
        {
            // Both flags are set before the await so the label reads "Recalculating used space"
            // during the call and a finished state never overlaps a running one.
            isRecalculating = true;
            recalculated = false;

            try
            {
                // The client is disposed as soon as the single API call ends, whether it succeeds
                // or throws.
                using (var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                    await apiClient.RecalculateCloudStorageAccountsUsedSpaceAsync();
                }
                recalculated = true;
            }
            catch (System.Exception exception)
            {
                // On failure, recalculated stays false, so the button goes back to offering a new
                // recalculation.
                await ErrorHandler.ProcessErrorAsync("Failed to recalculate the cloud storage accounts' used space.", exception);
            }
            finally
            {
                // Clears the in-progress state on both success and failure.
                isRecalculating = false;
            }
        }

        private async Task OnRecalculatedInternal()
        {
            await OnRecalculatedUsedSpace.InvokeAsync(null);
            // Resetting after the parent callback returns puts the button back to "Recalculate
            // used space"; StateHasChanged re-renders it with that state.
            recalculated = false;
            StateHasChanged();
        }
    }
}
