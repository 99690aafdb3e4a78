// Stands in for Telerik UI for Blazor's shared enums and constants (namespace Telerik.Blazor), DialogFactory and
// TelerikRootComponent, which hosts the alert/confirm dialogs and the popups of the components inside it.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Components;
using Telerik.FontIcons;

namespace Telerik.Blazor
{
    public enum ButtonType { Button, Submit, Reset }
    public enum FormValidationMessageType { Inline, Tooltip, None }
    public enum IconType { Svg, Font }
    public enum GridFilterMode { None, FilterRow, FilterMenu }
    public enum GridEditMode { None, Incell, Inline, Popup }
    public enum GridSelectionMode { None, Single, Multiple }
    public enum PagerInputType { Buttons, Input }
    public enum TreeListEditMode { None, Incell, Inline, Popup }
    public enum TreeListFilterMode { None, FilterRow, FilterMenu }
    public enum TreeListSelectionMode { None, Single, Multiple }
    public enum TreeViewSelectionMode { None, Single, Multiple }
    public enum TreeViewCheckBoxMode { None, Single, Multiple }
    public enum NotificationHorizontalPosition { Left, Center, Right }
    public enum NotificationVerticalPosition { Top, Bottom }
    public enum SplitterOrientation { Horizontal, Vertical }
    public enum ProgressBarLabelPosition { Start, Center, End }
    public enum ButtonGroupSelectionMode { Single, Multiple }

    public static class ThemeConstants
    {
        public static class Button
        {
            public static class ThemeColor
            {
                public const string Primary = "primary";
                public const string Error = "error";
            }
        }

        public static class Loader
        {
            public static class Size
            {
                public const string Large = "lg";
            }
        }

        public static class Notification
        {
            public static class ThemeColor
            {
                public const string Success = "success";
            }
        }
    }

    /// <summary>Alert and confirm dialogs, shown by the TelerikRootComponent that cascades this factory.</summary>
    public class DialogFactory
    {
        private readonly TelerikRootComponent root;

        internal DialogFactory(TelerikRootComponent root)
        {
            this.root = root;
        }

        /// <summary>
        /// Only alert and confirm exist here, while the real factory also has PromptAsync.
        /// </summary>
        public Task AlertAsync(string text, string title = null)
        {
            return root.ShowDialogAsync(text, title, false);
        }

        public Task<bool> ConfirmAsync(string text, string title = null)
        {
            return root.ShowDialogAsync(text, title, true);
        }
    }

}

namespace Telerik.Blazor.Common
{
    internal static class Icons
    {
        /// <summary>FontIcon.UserAdd gives "k-icon k-font-icon k-i-user-add"; a string is taken as the icon name.</summary>
        public static string CssClass(object icon)
        {
            if (icon == null)
            {
                return null;
            }

            string name = icon is FontIcon ? System.Text.RegularExpressions.Regex.Replace(icon.ToString(), "(?<!^)([A-Z])", "-$1").ToLowerInvariant() : icon.ToString();
            return "k-icon k-font-icon k-i-" + name;
        }

        public static void Render(RenderTreeBuilder builder, int sequence, object icon)
        {
            if (icon != null)
            {
                builder.OpenElement(sequence, "span");
                builder.AddAttribute(sequence + 1, "class", CssClass(icon));
                builder.CloseElement();
            }
        }
    }
}

namespace Telerik.Blazor.Components
{
    public class TelerikRootComponent : ComponentBase
    {
        private readonly List<PendingDialog> dialogs = new List<PendingDialog>();
        private DialogFactory dialogFactory;

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        /// <summary>
        /// Ignored here, since every icon renders as a font icon span, whereas Telerik uses it to
        /// pick font or SVG icons for the components inside the root.
        /// </summary>
        [Parameter]
        public IconType IconType { get; set; }

        internal Task<bool> ShowDialogAsync(string text, string title, bool confirm)
        {
            var dialog = new PendingDialog { Text = text, Title = title, Confirm = confirm, Result = new TaskCompletionSource<bool>() };
            dialogs.Add(dialog);
            InvokeAsync(StateHasChanged);
            return dialog.Result.Task;
        }

        private void Close(PendingDialog dialog, bool result)
        {
            dialogs.Remove(dialog);
            dialog.Result.TrySetResult(result);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            dialogFactory = dialogFactory ?? new DialogFactory(this);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "telerik-blazor k-root");
            builder.OpenComponent<CascadingValue<DialogFactory>>(2);
            builder.AddAttribute(3, "Value", dialogFactory);
            builder.AddAttribute(4, "IsFixed", true);
            builder.AddAttribute(5, "ChildContent", ChildContent);
            builder.CloseComponent();
            foreach (var dialog in dialogs.ToArray())
            {
                builder.OpenElement(6, "div");
                builder.SetKey(dialog);
                builder.AddAttribute(7, "class", "k-overlay");
                builder.CloseElement();
                builder.OpenElement(8, "div");
                builder.SetKey(dialog.Result);
                builder.AddAttribute(9, "class", "k-window k-dialog k-centered");
                builder.AddAttribute(10, "role", "alertdialog");
                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "k-window-titlebar");
                builder.AddContent(13, dialog.Title ?? (dialog.Confirm ? "Confirm" : "Alert"));
                builder.CloseElement();
                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "k-window-content");
                builder.AddContent(16, dialog.Text);
                builder.CloseElement();
                builder.OpenElement(17, "div");
                builder.AddAttribute(18, "class", "k-actions");
                builder.OpenElement(19, "button");
                builder.AddAttribute(20, "type", "button");
                builder.AddAttribute(21, "class", "k-button k-button-solid-primary");
                builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Close(dialog, true)));
                builder.AddContent(23, "OK");
                builder.CloseElement();
                if (dialog.Confirm)
                {
                    builder.OpenElement(24, "button");
                    builder.AddAttribute(25, "type", "button");
                    builder.AddAttribute(26, "class", "k-button");
                    builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Close(dialog, false)));
                    builder.AddContent(28, "Cancel");
                    builder.CloseElement();
                }

                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        private class PendingDialog
        {
            public string Text { get; set; }
            public string Title { get; set; }
            public bool Confirm { get; set; }
            public TaskCompletionSource<bool> Result { get; set; }
        }
    }
}
