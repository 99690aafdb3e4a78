/*
 * Shows a modal, draggable, centred window titled Destination whose body is a
 * DestinationBrowserFooter bound to state held in BaseDestinationBrowser. Visibility, the edit
 * context, the destination device type and the selected DestinationDevice are passed down to the
 * footer. The footer's two-way callbacks write Context and Visible back into this component. The
 * window's Close action and its own visibility changes go to CancelAndHideAsync and
 * OnVisibleChangedAsync. A reference to the rendered footer is captured into the inherited
 * DestinationBrowserFooter property.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Threading.Tasks;
using Telerik.Blazor.Components;

namespace ManagementServer.Web.Razor.Components
{
    public class OfflineDestinationBrowser : BaseDestinationBrowser
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // The window has a fixed size of 500 by 222 px; the footer's height limits below use
            // the same 222.
            __builder.OpenComponent<Telerik.Blazor.Components.TelerikWindow>(0);
            __builder.AddAttribute(1, "Centered", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            __builder.AddAttribute(2, "Width", "500px");
            __builder.AddAttribute(3, "Height", "222px");
            __builder.AddAttribute(4, "Modal", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            __builder.AddAttribute(5, "Draggable", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            __builder.AddAttribute(6, "Class", "window-resizable");
            // Visible flows in from the base class. When the window changes its own visibility,
            // OnVisibleChangedAsync receives the new value.
            __builder.AddAttribute(7, "Visible", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(Visible));
            __builder.AddAttribute(8, "VisibleChanged", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<bool>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>((object)this, new Func<bool, Task>(OnVisibleChangedAsync))));
            __builder.AddAttribute(9, "WindowTitle", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(10, "\r\n        ");
                __builder2.AddMarkupContent(11, "<strong>Destination</strong>\r\n    ");
            }));
            // Maximize has no handler here. Close is given an OnClick, so closing runs
            // CancelAndHideAsync.
            __builder.AddAttribute(12, "WindowActions", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(13, "\r\n        ");
                __builder2.OpenComponent<Telerik.Blazor.Components.WindowAction>(14);
                __builder2.AddAttribute(15, "Name", "Maximize");
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(16, "\r\n        ");
                __builder2.OpenComponent<Telerik.Blazor.Components.WindowAction>(17);
                __builder2.AddAttribute(18, "Name", "Close");
                // The mouse event arguments are discarded, because CancelAndHideAsync takes none.
                __builder2.AddAttribute(19, "OnClick", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>((object)this, new Func<Task>(CancelAndHideAsync))));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(20, "\r\n    ");
            }));
            __builder.AddAttribute(21, "WindowContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(22, "\r\n        ");
                // Agent is cascaded with IsFixed set to true, so later changes to Agent are not
                // pushed to descendants after their first render.
                __builder2.OpenComponent<Microsoft.AspNetCore.Components.CascadingValue<ManagementServer.Web.Common.Models.Agent>>(23);
                __builder2.AddAttribute(24, "Value", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ManagementServer.Web.Common.Models.Agent>(Agent));
                __builder2.AddAttribute(25, "IsFixed", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                __builder2.AddAttribute(26, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.AddMarkupContent(27, "\r\n            ");
                    __builder3.OpenElement(28, "div");
                    __builder3.AddAttribute(29, "id", "DestinationBrowserContent");
                    __builder3.AddMarkupContent(30, "\r\n                ");
                    __builder3.OpenElement(31, "div");
                    __builder3.AddAttribute(32, "class", "window-container");
                    __builder3.AddMarkupContent(33, "\r\n                    ");
                    __builder3.OpenComponent<ManagementServer.Web.Razor.Components.DestinationBrowserFooter>(34);
                    __builder3.AddAttribute(35, "Editable", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(Editable));
                    __builder3.AddAttribute(36, "EditContext", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.Forms.EditContext>(EditContext));
                    // The footer supplies the new path as a string, but OnDestinationPathChanged
                    // takes no argument. It therefore receives only the notification, not the path
                    // text.
                    __builder3.AddAttribute(37, "PathChanged", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<string>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>((object)this, new Func<Task>(OnDestinationPathChanged))));
                    __builder3.AddAttribute(38, "DestinationDeviceType", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Type>(DestinationDeviceType));
                    // Minimum and maximum are both 222, matching the window height, so the
                    // footer's height range is pinned to a single value.
                    __builder3.AddAttribute(39, "MinimumHeight", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(222));
                    __builder3.AddAttribute(40, "MaximumHeight", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int?>(222));
                    __builder3.AddAttribute(41, "Context", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ManagementServer.Web.Common.Models.Jobs.DestinationDevice>(Context));
                    // Two-way binding: when the footer supplies a different DestinationDevice,
                    // Context is replaced here and this component re-renders.
                    __builder3.AddAttribute(42, "ContextChanged", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<ManagementServer.Web.Common.Models.Jobs.DestinationDevice>>(Microsoft.AspNetCore.Components.EventCallback.Factory.CreateInferred<ManagementServer.Web.Common.Models.Jobs.DestinationDevice>((object)this, __value => Context = __value, Context)));
                    __builder3.AddAttribute(43, "Visible", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(Visible));
                    // Lets the footer hide the window by assigning Visible directly. Unlike the
                    // window's own VisibleChanged, this path does not go through
                    // OnVisibleChangedAsync.
                    __builder3.AddAttribute(44, "VisibleChanged", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<bool>>(Microsoft.AspNetCore.Components.EventCallback.Factory.CreateInferred<bool>((object)this, __value => Visible = __value, Visible)));
                    // Runs after the footer has rendered, so DestinationBrowserFooter stays null
                    // until the first render completes. It is replaced if the footer instance is
                    // re-created.
                    __builder3.AddComponentReferenceCapture(45, __value => {
                        this.DestinationBrowserFooter = (ManagementServer.Web.Razor.Components.DestinationBrowserFooter)__value;
                    }
                    );
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(46, "\r\n                ");
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(47, "\r\n            ");
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(48, "\r\n            ");
                }));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(49, "\r\n    ");
            }));
            __builder.CloseComponent();
        }
    }
}
