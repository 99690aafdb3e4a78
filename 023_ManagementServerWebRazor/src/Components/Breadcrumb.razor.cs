/*
 * Renders one breadcrumb list item and takes the enclosing Breadcrumbs as Parent through a
 * cascading value. It picks one of three forms: a pulsing text skeleton while Title is null or
 * empty, a link when Link or Uri is set, and otherwise plain text marked active.
 */
using Microsoft.AspNetCore.Components;

namespace ManagementServer.Web.Razor.Components
{
    public class Breadcrumb : ComponentBase
    {
        [Parameter]
        public string Link { get; set; }

        [Parameter]
        public System.Uri Uri { get; set; }

        [Parameter]
        public string Title { get; set; }

        [Parameter]
        public string Target { get; set; }

        [CascadingParameter]
        protected internal Breadcrumbs Parent { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // An empty title counts as not loaded, even when a link is set, so a 75px skeleton
            // stands in for the text.
            if (string.IsNullOrEmpty(Title))
            {
                __builder.AddContent(0, "    ");
                __builder.OpenElement(1, "li");
                __builder.AddAttribute(2, "class", "breadcrumb-item");
                __builder.OpenComponent<MudBlazor.MudSkeleton>(3);
                __builder.AddAttribute(4, "Width", (object)"75px");
                __builder.AddAttribute(5, "Style", (object)"display: inline-block;");
                __builder.AddAttribute(6, "SkeletonType", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.SkeletonType>(MudBlazor.SkeletonType.Text));
                __builder.AddAttribute(7, "Animation", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Animation>(MudBlazor.Animation.Pulse));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(8, "\r\n");
            }
            else if (Link != null || this.Uri != null)
            {
                __builder.AddContent(9, "        ");
                __builder.OpenElement(10, "li");
                __builder.AddAttribute(11, "class", "breadcrumb-item");
                __builder.OpenElement(12, "a");
                // Link wins over Uri; for example, Link "/jobs" gives href "/jobs" whatever Uri
                // holds. Uri is used only when Link is null, and the branch condition then
                // guarantees Uri is not null.
                __builder.AddAttribute(13, "href", Link ?? this.Uri.ToString());
                // Target is passed through as it is; when it is null, Blazor leaves the target
                // attribute off the anchor.
                __builder.AddAttribute(14, "target", this.Target);
                __builder.AddContent(15, this.Title);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(16, "\r\n");
            }
            else
            {
                // Reached only with a title and neither Link nor Uri, so the item shows the
                // current page as unlinked text with the active class.
                __builder.AddContent(17, "        ");
                __builder.OpenElement(18, "li");
                __builder.AddAttribute(19, "class", "breadcrumb-item active");
                __builder.AddContent(20, this.Title);
                __builder.CloseElement();
                __builder.AddMarkupContent(21, "\r\n");
            }
        }
    }
}
