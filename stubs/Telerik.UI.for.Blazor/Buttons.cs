// Stands in for Telerik UI for Blazor's buttons: TelerikButton, TelerikButtonGroup with ButtonGroupToggleButton,
// TelerikToggleButton, TelerikSplitButton with SplitButtonItem, and TelerikIcon, as plain <button> markup.
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Common;

namespace Telerik.Blazor.Components
{
    public class TelerikButton : ComponentBase
    {
        [Parameter] public ButtonType ButtonType { get; set; } = ButtonType.Submit;
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public string Class { get; set; }
        [Parameter] public bool Enabled { get; set; } = true;
        [Parameter] public string FillMode { get; set; }
        [Parameter] public object Icon { get; set; }
        [Parameter] public string Id { get; set; }
        [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }
        [Parameter] public string ThemeColor { get; set; }
        [Parameter] public string Title { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "type", ButtonType.ToString().ToLowerInvariant());
            builder.AddAttribute(2, "id", Id);
            builder.AddAttribute(3, "title", Title);
            builder.AddAttribute(4, "class", $"k-button k-button-md k-rounded-md k-button-{FillMode ?? "solid"}-{ThemeColor ?? "base"} {Class}");
            builder.AddAttribute(5, "disabled", !Enabled);
            if (OnClick.HasDelegate)
            {
                builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, args => OnClick.InvokeAsync(args)));
            }

            // Always renders a font icon span, whatever IconType the root sets, while the real
            // button can also render SVG icons.
            Icons.Render(builder, 7, Icon);
            builder.AddContent(9, ChildContent);
            builder.CloseElement();
        }
    }

    public class TelerikButtonGroup : ComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public string Class { get; set; }
        [Parameter] public bool Enabled { get; set; } = true;
        /// <summary>
        /// SelectionMode is never read here, so selecting one toggle button leaves the others
        /// selected even in Single mode, unlike the real group.
        /// </summary>
        [Parameter] public ButtonGroupSelectionMode SelectionMode { get; set; }
        [Parameter] public string Width { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "k-button-group " + Class);
            builder.AddAttribute(2, "style", Width == null ? null : "width: " + Width);
            builder.OpenComponent<CascadingValue<TelerikButtonGroup>>(3);
            builder.AddAttribute(4, "Value", this);
            builder.AddAttribute(5, "ChildContent", ChildContent);
            builder.CloseComponent();
            builder.CloseElement();
        }
    }

    public class TelerikToggleButton : ComponentBase
    {
        [CascadingParameter] public TelerikButtonGroup Group { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public string Class { get; set; }
        [Parameter] public bool Enabled { get; set; } = true;
        [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }
        [Parameter] public bool Selected { get; set; }
        [Parameter] public EventCallback<bool> SelectedChanged { get; set; }
        [Parameter] public string Title { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "type", "button");
            builder.AddAttribute(2, "title", Title);
            builder.AddAttribute(3, "class", "k-button k-toggle-button " + (Selected ? "k-selected " : string.Empty) + Class);
            builder.AddAttribute(4, "aria-pressed", Selected ? "true" : "false");
            builder.AddAttribute(5, "disabled", !Enabled || (Group != null && !Group.Enabled));
            builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async args =>
            {
                await SelectedChanged.InvokeAsync(!Selected);
                await OnClick.InvokeAsync(args);
            }));
            builder.AddContent(7, ChildContent);
            builder.CloseElement();
        }
    }

    public class ButtonGroupToggleButton : TelerikToggleButton
    {
    }

    public class TelerikSplitButton : ComponentBase
    {
        internal readonly List<SplitButtonItem> Items = new List<SplitButtonItem>();
        private bool open;

        [Parameter] public bool Enabled { get; set; } = true;
        [Parameter] public object Icon { get; set; }
        [Parameter] public string Id { get; set; }
        [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }
        [Parameter] public RenderFragment SplitButtonContent { get; set; }
        [Parameter] public RenderFragment SplitButtonItems { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "class", "k-split-button k-button-group");
            builder.AddAttribute(2, "id", Id);
            builder.OpenElement(3, "button");
            builder.AddAttribute(4, "type", "button");
            builder.AddAttribute(5, "class", "k-button");
            builder.AddAttribute(6, "disabled", !Enabled);
            builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, args => OnClick.InvokeAsync(args)));
            Icons.Render(builder, 8, Icon);
            builder.AddContent(10, SplitButtonContent);
            builder.CloseElement();
            builder.OpenElement(11, "button");
            builder.AddAttribute(12, "type", "button");
            builder.AddAttribute(13, "class", "k-button k-split-button-arrow");
            builder.AddAttribute(14, "disabled", !Enabled);
            builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => open = !open));
            builder.AddContent(16, "\u25BE");
            builder.CloseElement();
            // The popup renders inline and closes only through the arrow or an item, while Telerik
            // renders it in the root component's popup layer and closes it on an outside click.
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "k-popup k-menu-group");
            builder.AddAttribute(19, "style", open ? null : "display: none");
            builder.OpenComponent<CascadingValue<TelerikSplitButton>>(20);
            builder.AddAttribute(21, "Value", this);
            builder.AddAttribute(22, "ChildContent", SplitButtonItems);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        internal void Close()
        {
            open = false;
            StateHasChanged();
        }
    }

    public class SplitButtonItem : ComponentBase
    {
        [CascadingParameter] public TelerikSplitButton Parent { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public object Icon { get; set; }
        [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "type", "button");
            builder.AddAttribute(2, "class", "k-button k-menu-item");
            builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async args =>
            {
                Parent?.Close();
                await OnClick.InvokeAsync(args);
            }));
            Icons.Render(builder, 4, Icon);
            builder.AddContent(6, ChildContent);
            builder.CloseElement();
        }
    }
}

namespace Telerik.Blazor.Components.Common.Icon
{
    public class TelerikIcon : ComponentBase
    {
        [Parameter] public object Icon { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Always a font icon span, while the real component also renders SVG icons.
            Icons.Render(builder, 0, Icon);
        }
    }
}
