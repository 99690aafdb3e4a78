/*
 * Base for windows that edit a DestinationDevice. A new DestinationDeviceType is passed to the
 * footer and the edit context is validated again. A path change sends the edited device to the
 * parent through DestinationDeviceChanged.
 */
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Jobs;
using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;

namespace ManagementServer.Web.Razor.Components
{
    public abstract class BaseDestinationBrowser : EditableContextWindow<DestinationDevice>
    {
        private System.Type destinationDeviceType;

        [Parameter]
        public System.Type DestinationDeviceType 
        {
            get => destinationDeviceType;
            set
            {
                // The equality guard stops renders that pass the same type from telling the footer
                // again and running validation again.
                if (destinationDeviceType != value)
                {
                    destinationDeviceType = value;
                    OnDestinationDeviceTypeChanged(destinationDeviceType);
                }
            }
        }

        [Parameter]
        public EventCallback<DestinationDevice> DestinationDeviceChanged { get; set; }

        [CascadingParameter]
        public virtual Agent Agent { get; set; }

        protected DestinationBrowserFooter DestinationBrowserFooter { get; set; }

        public void OnDestinationDeviceTypeChanged(System.Type destinationDeviceType)
        {
            // Both calls are null-conditional, so a type change that arrives before the footer
            // reference or the edit context exists is skipped without error.
            DestinationBrowserFooter?.OnDestinationDeviceTypeChanged(destinationDeviceType);

            EditContext?.Validate();
        }

        protected async Task OnDestinationPathChanged()
        {
            // Context is the DestinationDevice being edited, and it is handed to the parent as it
            // is.
            await DestinationDeviceChanged.InvokeAsync(Context);
        }
    }
}
