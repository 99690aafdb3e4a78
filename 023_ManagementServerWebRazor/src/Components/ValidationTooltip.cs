using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Telerik.Blazor.Components;

namespace ManagementServer.Web.Razor.Components
{
    /// <summary>
    /// Tooltip which displays validation errors for a control, used to display errors on e.g. Forms
    /// </summary>
    public class ValidationTooltip<TValue> : TelerikValidationTooltip<TValue>
    {
        public ValidationTooltip()
        {
            // The upstream template does not let us set custom classes
            Template = (IEnumerable<string> message) => builder =>
            {
                builder.OpenComponent<ValidationTooltipTemplate>(1);
                builder.AddAttribute(1, "ValidationMessages", ValidationMessages);
                builder.CloseComponent();
            };
        }
    }
}
