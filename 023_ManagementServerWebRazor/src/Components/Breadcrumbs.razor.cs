/*
 * Renders the breadcrumb list and cascades this instance to its content, so each nested Breadcrumb
 * receives it as Parent. When IncludeRoot is true, which is the default, a Home crumb that links
 * to BaseAddressProvider.BasePath comes before ChildContent.
 */
using ManagementServer.Web.Razor.Abstractions;
using Microsoft.AspNetCore.Components;

namespace ManagementServer.Web.Razor.Components
{
    public class Breadcrumbs : ComponentBase
    {
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter] 
        public bool IncludeRoot { get; set; } = true;

        [Inject]
        private NavigationManager navigationManager { get; set; }

        [CascadingParameter]
        public IBaseAddressProvider BaseAddressProvider { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // The true argument is the cascade's IsFixed flag, so descendants receive this
            // instance once and are not tracked for later changes to the value.
            __Blazor.ManagementServer.Web.Razor.Components.Breadcrumbs.TypeInference.CreateCascadingValue_0<Breadcrumbs>(__builder
                , 0
                , 1, this
                , 2, true
                , 3, (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(4, "\r\n    ");
                    __builder2.OpenElement(5, "ul");
                    __builder2.AddAttribute(6, "class", "breadcrumb custom-breadcrumb");
                    __builder2.AddMarkupContent(7, "\r\n");

                    if (IncludeRoot)
                    {
                        __builder2.AddContent(8, "            ");
                        __builder2.OpenComponent<ManagementServer.Web.Razor.Components.Breadcrumb>(9);
                        __builder2.AddAttribute(10, "Title", (object)"Home");
                        // Requires a cascaded IBaseAddressProvider whenever IncludeRoot is true,
                        // since it is read without a null check. Because the title is always
                        // "Home", this crumb never shows the skeleton; it renders as a link unless
                        // BasePath is null, and then as the active item.
                        __builder2.AddAttribute(11, "Link", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(BaseAddressProvider.BasePath));
                        __builder2.CloseComponent();
                        __builder2.AddMarkupContent(12, "\r\n");
                    }

                    __builder2.AddContent(13, "        ");
                    __builder2.AddContent(14, ChildContent);
                    __builder2.AddMarkupContent(15, "\r\n    ");
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(16, "\r\n");
                }));
        }
    }
}
