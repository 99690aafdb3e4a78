/*
 * Renders the form's validation messages as an alert list with duplicates removed, so a message
 * raised by several fields appears once. On every render it reads the messages from the cascaded
 * edit context. It then either passes them to a caller-supplied Template or, when there is at
 * least one message, builds a Telerik summary box.
 */
using Microsoft.AspNetCore.Components.Rendering;
using System.Linq;
using Telerik.Blazor.Components.Validation;

namespace ManagementServer.Web.Razor.Components
{
    /// <summary>
    /// See their responder here 
    /// https://blazorrepl.telerik.com/cZVgWyMm04F5ctd084
    /// </summary>
    public class DistinctValidationSummary: ValidationBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
         // Stored on the inherited ValidationMessages, so a Template sees the same list the
         // default markup would use.
         ValidationMessages = CascadedEditContext.GetValidationMessages()
;

__builder.AddMarkupContent(0, "\n");


// A Template receives every message, duplicates included, and is rendered even when the list is
// empty.
if (Template != null)
{

 __builder.AddContent(1, Template(ValidationMessages));


}
else if (ValidationMessages.Any())
{

	__builder.AddContent(2, "        ");

	__builder.OpenElement(3, "div");
__builder.AddAttribute(4, "class", "k-validation-summary k-messagebox k-messagebox-error " + (
Class));

__builder.AddAttribute(5, "role", "alert");

__builder.AddMarkupContent(6, "\n            ");

	__builder.OpenElement(7, "ul");

	__builder.AddMarkupContent(8, "\n");


	// Distinct compares message strings exactly, so messages differing only in case or spacing
	// stay separate.
	foreach (var message in
		ValidationMessages.Distinct())
	{
		
__builder.AddContent(9, "                    ");

		__builder.OpenElement(10, "li");
__builder.AddMarkupContent(11, "\n                        ");

__builder.OpenElement(12, "a");
__builder.AddAttribute(13, "style", "text-decoration: none");

__builder.AddContent(14, 
message
);

__builder.CloseElement();

__builder.AddMarkupContent(15, "\n                    ");

__builder.CloseElement();


		__builder.AddMarkupContent(16, "\n");

	}
	
__builder.AddContent(17, "            ");

	__builder.CloseElement();




__builder.AddMarkupContent(18, "\n        ");

__builder.CloseElement();

__builder.AddMarkupContent(19, "\n");
}


        }
    }
}
