using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System.Threading.Tasks;

namespace ManagementServer.Web.Razor.Components
{
    public class CustomPageTitle : ComponentBase
    {
        [Inject]
        public IJSRuntime JSRuntime { get; set; }

        [Parameter]
        public string Value { get; set; }

        /// <summary>
        /// Runs after every render, so the title is set again whenever Value changes. With an empty
        /// Value only the suffix is shown.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            string pageTitle = Value;
            if (!string.IsNullOrWhiteSpace(Value))
            {
                pageTitle += " - ";
            }
            pageTitle += "ObnoLor CMon";

            await JSRuntime.InvokeVoidAsync("BlazorSetTitle", pageTitle);
        }
    }
}
