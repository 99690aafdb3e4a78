/*
 * Renders each distinct validation message in its own div with the k-validation-error class, for
 * use as a tooltip template.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Collections.Generic;
using System.Linq;

namespace ManagementServer.Web.Razor.Components
{
    public class ValidationTooltipTemplate : ComponentBase
    {
        [Parameter]
        public IEnumerable<string> ValidationMessages { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Distinct drops repeats, so two identical messages produce one div; a null
            // ValidationMessages makes Distinct throw.
            foreach (var message in ValidationMessages.Distinct())
            {
                __builder.OpenElement(0, "div");
                __builder.AddAttribute(1, "class", "k-validation-error");
                __builder.AddContent(2, message);
                __builder.CloseElement();
            }
        }
    }
}
