// Stands in for Telerik UI for Blazor's containers and feedback components: TelerikWindow (with WindowAction),
// TelerikDialog, TelerikNotification, TelerikTooltip, TelerikPopup, TelerikAnimationContainer, TelerikLoader,
// TelerikLoaderContainer, TelerikProgressBar (with ProgressBarLabel), TelerikTabStrip (with TabStripTab),
// TelerikWizard (with WizardStep), TelerikSplitter (with SplitterPane), TelerikUpload and TelerikFileSelect.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Telerik.Blazor.Components.FileSelect;
using Telerik.Blazor.Components.Upload;

namespace Telerik.Blazor.Components
{
    /// <summary>
    /// Renders plain HTML versions of window, dialog, notification, popup, loader, progress, tab,
    /// wizard, splitter and upload components with RenderTreeBuilder and Kendo-style class names.
    /// Window, ProgressBar, TabStrip and Wizard pass themselves to their content as fixed cascading
    /// values. Tabs and steps use this to register in their parent's list as they initialize, and
    /// window actions and progress labels use it to read their parent. Shown or hidden state lives
    /// either in private fields or in Visible and Value parameters that two-way binding updates.
    /// Popup and Upload hook into their browser elements through telerik-blazor.js functions after
    /// the first render, passing a DotNetObjectReference that Dispose releases.
    /// </summary>
    public enum LoaderType { Pulsing, InfiniteSpinner, ConvergingSpinner }

    public class TelerikWindow : ComponentBase
    {
        internal readonly List<WindowAction> Actions = new List<WindowAction>();

        [Parameter] public bool Visible { get; set; }
        [Parameter] public EventCallback<bool> VisibleChanged { get; set; }
        [Parameter] public bool Modal { get; set; }
        [Parameter] public bool Centered { get; set; }
        /// <summary>
        /// Draggable is accepted but never read here, so the window cannot be moved; Telerik's
        /// Window lets the user drag it by its title bar when this is true.
        /// </summary>
        [Parameter] public bool Draggable { get; set; }
        [Parameter] public string Width { get; set; }
        [Parameter] public string Height { get; set; }
        [Parameter] public string Class { get; set; }
        [Parameter] public RenderFragment WindowTitle { get; set; }
        [Parameter] public RenderFragment WindowContent { get; set; }
        [Parameter] public RenderFragment WindowActions { get; set; }

        internal async Task CloseAsync()
        {
            Visible = false;
            await VisibleChanged.InvokeAsync(false);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!Visible)
            {
                return;
            }

            if (Modal)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "k-overlay");
                builder.CloseElement();
            }

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "k-window " + (Centered ? "k-centered " : string.Empty) + Class);
            builder.AddAttribute(4, "role", "dialog");
            builder.AddAttribute(5, "style", (Width == null ? null : "width: " + Width + ";") + (Height == null ? null : " height: " + Height + ";"));
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "k-window-titlebar");
            builder.OpenElement(8, "span");
            builder.AddAttribute(9, "class", "k-window-title");
            builder.AddContent(10, WindowTitle);
            builder.CloseElement();
            builder.OpenElement(11, "span");
            builder.AddAttribute(12, "class", "k-window-actions");
            builder.OpenComponent<CascadingValue<TelerikWindow>>(13);
            builder.AddAttribute(14, "Value", this);
            builder.AddAttribute(15, "IsFixed", true);
            builder.AddAttribute(16, "ChildContent", WindowActions);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "k-window-content");
            builder.AddContent(19, WindowContent);
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    public class WindowAction : ComponentBase
    {
        [CascadingParameter] public TelerikWindow Window { get; set; }
        [Parameter] public string Name { get; set; }
        [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Maximize and Minimize actions render nothing in this stub, whereas Telerik's Window
            // shows buttons for them that maximize or minimize the window.
            if (Name == "Maximize" || Name == "Minimize")
            {
                return;
            }

            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "type", "button");
            builder.AddAttribute(2, "class", "k-button k-button-flat k-window-action");
            builder.AddAttribute(3, "title", Name);
            builder.AddAttribute(4, "aria-label", Name);
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async e =>
            {
                if (OnClick.HasDelegate)
                {
                    await OnClick.InvokeAsync(e);
                }
                else if (Name == "Close" && Window != null)
                {
                    await Window.CloseAsync();
                }
            }));
            builder.AddContent(6, Name == "Close" ? "\u00D7" : Name);
            builder.CloseElement();
        }
    }

    public class TelerikDialog : ComponentBase
    {
        [Parameter] public bool Visible { get; set; }
        [Parameter] public EventCallback<bool> VisibleChanged { get; set; }
        [Parameter] public string Title { get; set; }
        [Parameter] public string Width { get; set; }
        [Parameter] public RenderFragment DialogContent { get; set; }
        [Parameter] public RenderFragment DialogButtons { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!Visible)
            {
                return;
            }

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "k-overlay");
            builder.CloseElement();
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "k-window k-dialog k-centered");
            builder.AddAttribute(4, "role", "dialog");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "k-window-titlebar");
            builder.OpenElement(7, "span");
            builder.AddAttribute(8, "class", "k-window-title");
            builder.AddContent(9, Title);
            builder.CloseElement();
            builder.OpenElement(10, "button");
            builder.AddAttribute(11, "type", "button");
            builder.AddAttribute(12, "class", "k-button k-button-flat k-window-action");
            builder.AddAttribute(13, "aria-label", "Close");
            builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
            {
                Visible = false;
                await VisibleChanged.InvokeAsync(false);
            }));
            builder.AddContent(15, "\u00D7");
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "k-window-content k-dialog-content");
            builder.AddContent(18, DialogContent);
            builder.CloseElement();
            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "k-dialog-actions k-actions");
            builder.AddContent(21, DialogButtons);
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    public class NotificationModel
    {
        public string Text { get; set; }
        public string ThemeColor { get; set; }
        /// <summary>
        /// ShowIcon is never read, so no icon appears beside the text; Telerik's Notification shows
        /// a theme icon when it is true.
        /// </summary>
        public bool ShowIcon { get; set; }
        public int CloseAfter { get; set; } = 5000;
        public bool Closable { get; set; } = true;
    }

    public class TelerikNotification : ComponentBase
    {
        private readonly List<NotificationModel> shown = new List<NotificationModel>();

        [Parameter] public NotificationHorizontalPosition HorizontalPosition { get; set; }
        [Parameter] public NotificationVerticalPosition VerticalPosition { get; set; }
        [Parameter] public string Class { get; set; }

        public void Show(NotificationModel model)
        {
            shown.Add(model);
            InvokeAsync(StateHasChanged);
            if (model.CloseAfter > 0)
            {
                _ = Task.Delay(model.CloseAfter).ContinueWith(_ => InvokeAsync(() =>
                {
                    shown.Remove(model);
                    StateHasChanged();
                }));
            }
        }

        public void HideAll()
        {
            shown.Clear();
            InvokeAsync(StateHasChanged);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", $"k-notification-group {Class}");
            // Only Left is matched for the horizontal side, so a Center position ends up on the
            // right in this stub, while Telerik's Notification centers the group.
            builder.AddAttribute(2, "style", $"position: fixed; z-index: 12000; {(VerticalPosition == NotificationVerticalPosition.Top ? "top" : "bottom")}: 1em; {(HorizontalPosition == NotificationHorizontalPosition.Left ? "left" : "right")}: 1em;");
            foreach (var model in shown)
            {
                builder.OpenElement(3, "div");
                builder.SetKey(model);
                builder.AddAttribute(4, "class", "k-notification k-notification-" + (model.ThemeColor ?? "base"));
                builder.AddAttribute(5, "role", "alert");
                builder.AddContent(6, model.Text);
                if (model.Closable)
                {
                    builder.OpenElement(7, "button");
                    builder.AddAttribute(8, "type", "button");
                    builder.AddAttribute(9, "class", "k-button k-button-flat");
                    builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => shown.Remove(model)));
                    builder.AddContent(11, "\u00D7");
                    builder.CloseElement();
                }

                builder.CloseElement();
            }

            builder.CloseElement();
        }
    }

    /// <summary>The browser shows the targets' title attributes itself; the stand-in adds nothing.</summary>
    public class TelerikTooltip : ComponentBase
    {
        [Parameter] public string TargetSelector { get; set; }
    }

    public class TelerikAnimationContainer : ComponentBase
    {
        private bool shown;

        [Parameter] public string Width { get; set; }
        [Parameter] public string Height { get; set; }
        [Parameter] public string Class { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        public Task ToggleAsync()
        {
            shown = !shown;
            StateHasChanged();
            return Task.CompletedTask;
        }

        public Task ShowAsync()
        {
            shown = true;
            StateHasChanged();
            return Task.CompletedTask;
        }

        public Task HideAsync()
        {
            shown = false;
            StateHasChanged();
            return Task.CompletedTask;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "k-animation-container " + Class);
            // Showing and hiding switch display at once with no animation, unlike Telerik's
            // AnimationContainer, which animates the change.
            builder.AddAttribute(2, "style", shown ? $"position: absolute; z-index: 10002; overflow: auto; background: #fff; width: {Width}; height: {Height};" : "display: none");
            builder.AddContent(3, ChildContent);
            builder.CloseElement();
        }
    }
}

namespace Telerik.Blazor.Components.Popup
{
    /// <summary>A popup opened and closed by clicking the element ToggleElementSelector names (wired by telerik-blazor.js).</summary>
    public class TelerikPopup : ComponentBase, IDisposable
    {
        private readonly string elementId = "k-popup-" + Guid.NewGuid().ToString("N");
        private DotNetObjectReference<TelerikPopup> reference;
        private bool open;

        [Inject] public IJSRuntime JSRuntime { get; set; }
        /// <summary>
        /// AnchorSelector is never read, so the popup is not placed next to its anchor as Telerik's
        /// Popup places it.
        /// </summary>
        [Parameter] public string AnchorSelector { get; set; }
        [Parameter] public string ToggleElementSelector { get; set; }
        [Parameter] public string Class { get; set; }
        [Parameter] public Action OnShowStart { get; set; }
        [Parameter] public Action OnHideStart { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        public Task Popup_OpenAsync()
        {
            open = true;
            StateHasChanged();
            return Task.CompletedTask;
        }

        public void Popup_Close()
        {
            open = false;
            StateHasChanged();
        }

        [JSInvokable]
        public void Toggle()
        {
            if (open)
            {
                Popup_Close();
                OnHideStart?.Invoke();
            }
            else
            {
                open = true;
                OnShowStart?.Invoke();
                StateHasChanged();
            }
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender && ToggleElementSelector != null)
            {
                reference = DotNetObjectReference.Create(this);
                await JSRuntime.InvokeVoidAsync("telerikBlazor.bindToggle", ToggleElementSelector, elementId, reference);
            }
        }

        public void Dispose()
        {
            reference?.Dispose();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", elementId);
            builder.AddAttribute(2, "class", "k-popup " + Class);
            builder.AddAttribute(3, "style", open ? "position: absolute; z-index: 10002; background: #fff;" : "display: none");
            builder.AddContent(4, ChildContent);
            builder.CloseElement();
        }
    }
}

namespace Telerik.Blazor.Components
{
    public class TelerikLoader : ComponentBase
    {
        [Parameter] public bool Visible { get; set; } = true;
        /// <summary>
        /// Type is never read: every loader renders the same fixed glyph, while Telerik's Loader
        /// draws a different animation for each type.
        /// </summary>
        [Parameter] public LoaderType Type { get; set; }
        [Parameter] public string Size { get; set; }
        [Parameter] public string ThemeColor { get; set; }
        [Parameter] public string Class { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (Visible)
            {
                builder.OpenElement(0, "span");
                builder.AddAttribute(1, "class", $"k-loader k-loader-{Size ?? "md"} k-loader-{ThemeColor ?? "primary"} {Class}");
                builder.AddAttribute(2, "role", "status");
                builder.AddContent(3, "\u27F3");
                builder.CloseElement();
            }
        }
    }

    public class TelerikLoaderContainer : ComponentBase
    {
        [Parameter] public bool Visible { get; set; } = true;
        [Parameter] public string Text { get; set; } = "Loading...";
        [Parameter] public string OverlayThemeColor { get; set; }
        [Parameter] public string Class { get; set; }
        [Parameter] public RenderFragment Template { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!Visible)
            {
                return;
            }

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", $"k-loader-container k-loader-container-overlay-{OverlayThemeColor ?? "dark"} {Class}");
            builder.AddAttribute(2, "style", "position: absolute; inset: 0; z-index: 10001; background: rgba(255,255,255,0.6);");
            if (Template != null)
            {
                builder.AddContent(3, Template);
            }
            else
            {
                builder.OpenComponent<TelerikLoader>(4);
                builder.CloseComponent();
            }

            builder.AddContent(5, Text);
            builder.CloseElement();
        }
    }

    public class TelerikProgressBar : ComponentBase
    {
        internal ProgressBarLabel Label { get; set; }

        [Parameter] public double Value { get; set; }
        [Parameter] public double Max { get; set; } = 100;
        [Parameter] public string Class { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            double percent = Max > 0 ? Math.Min(100, Value * 100 / Max) : 0;
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "k-progressbar " + Class);
            builder.AddAttribute(2, "role", "progressbar");
            builder.AddAttribute(3, "aria-valuenow", Value);
            builder.AddAttribute(4, "aria-valuemax", Max);
            builder.OpenElement(5, "span");
            builder.AddAttribute(6, "class", "k-progress-status-wrap");
            builder.OpenComponent<CascadingValue<TelerikProgressBar>>(7);
            builder.AddAttribute(8, "Value", this);
            builder.AddAttribute(9, "IsFixed", true);
            builder.AddAttribute(10, "ChildContent", ChildContent);
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "k-progressbar-value k-selected");
            builder.AddAttribute(13, "style", "width: " + percent.ToString(System.Globalization.CultureInfo.InvariantCulture) + "%");
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    public class ProgressBarLabelTemplateContext
    {
        public double Value { get; set; }
    }

    public class ProgressBarLabel : ComponentBase
    {
        [CascadingParameter] public TelerikProgressBar ProgressBar { get; set; }
        [Parameter] public bool Visible { get; set; } = true;
        /// <summary>
        /// Position is never read here, so the label stays wherever the status span puts it;
        /// Telerik's ProgressBar moves the label to the start, center or end.
        /// </summary>
        [Parameter] public ProgressBarLabelPosition Position { get; set; }
        [Parameter] public RenderFragment<ProgressBarLabelTemplateContext> Template { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (Visible)
            {
                builder.OpenElement(0, "span");
                builder.AddAttribute(1, "class", "k-progress-status");
                var context = new ProgressBarLabelTemplateContext { Value = ProgressBar?.Value ?? 0 };
                if (Template != null)
                {
                    builder.AddContent(2, Template(context));
                }
                else
                {
                    builder.AddContent(3, context.Value);
                }

                builder.CloseElement();
            }
        }
    }

    public class TelerikTabStrip : ComponentBase
    {
        internal readonly List<TabStripTab> Tabs = new List<TabStripTab>();
        private int activeIndex;

        [Parameter] public int ActiveTabIndex { get; set; }
        [Parameter] public EventCallback<int> ActiveTabIndexChanged { get; set; }
        [Parameter] public bool PersistTabContent { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        internal bool IsActive(TabStripTab tab) => Tabs.IndexOf(tab) == activeIndex;

        internal void AddTab(TabStripTab tab)
        {
            if (!Tabs.Contains(tab))
            {
                Tabs.Add(tab);
                StateHasChanged();
            }
        }

        internal void RemoveTab(TabStripTab tab)
        {
            Tabs.Remove(tab);
        }

        protected override void OnParametersSet()
        {
            activeIndex = ActiveTabIndex;
        }

        private async Task SelectAsync(int index)
        {
            if (ActiveTabIndexChanged.HasDelegate)
            {
                await ActiveTabIndexChanged.InvokeAsync(index);
            }
            else
            {
                activeIndex = index;
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "k-tabstrip k-tabstrip-top");
            builder.OpenElement(2, "ul");
            builder.AddAttribute(3, "class", "k-tabstrip-items k-reset");
            builder.AddAttribute(4, "role", "tablist");
            for (int i = 0; i < Tabs.Count; i++)
            {
                int index = i;
                var tab = Tabs[i];
                builder.OpenElement(5, "li");
                builder.SetKey(tab);
                builder.AddAttribute(6, "class", "k-item" + (i == activeIndex ? " k-active" : string.Empty) + (tab.Disabled ? " k-disabled" : string.Empty));
                builder.AddAttribute(7, "role", "tab");
                builder.AddAttribute(8, "aria-selected", i == activeIndex ? "true" : "false");
                builder.AddAttribute(9, "aria-disabled", tab.Disabled ? "true" : "false");
                if (!tab.Disabled)
                {
                    builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectAsync(index)));
                }

                builder.OpenElement(11, "span");
                builder.AddAttribute(12, "class", "k-link");
                builder.AddAttribute(13, "style", "cursor: pointer;");
                if (tab.HeaderTemplate != null)
                {
                    builder.AddContent(14, tab.HeaderTemplate);
                }
                else
                {
                    builder.AddContent(15, tab.Title);
                }

                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.OpenComponent<CascadingValue<TelerikTabStrip>>(16);
            builder.AddAttribute(17, "Value", this);
            builder.AddAttribute(18, "IsFixed", true);
            builder.AddAttribute(19, "ChildContent", ChildContent);
            builder.CloseComponent();
            builder.CloseElement();
        }
    }

    public class TabStripTab : ComponentBase, IDisposable
    {
        [CascadingParameter] public TelerikTabStrip TabStrip { get; set; }
        [Parameter] public string Title { get; set; }
        [Parameter] public bool Disabled { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public RenderFragment Content { get; set; }
        [Parameter] public RenderFragment HeaderTemplate { get; set; }

        protected override void OnInitialized()
        {
            TabStrip?.AddTab(this);
        }

        public void Dispose()
        {
            TabStrip?.RemoveTab(this);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            bool active = TabStrip == null || TabStrip.IsActive(this);
            if (!active && (TabStrip == null || !TabStrip.PersistTabContent))
            {
                return;
            }

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "k-tabstrip-content" + (active ? " k-active" : string.Empty));
            builder.AddAttribute(2, "role", "tabpanel");
            builder.AddAttribute(3, "style", active ? null : "display: none");
            builder.AddContent(4, Content ?? ChildContent);
            builder.CloseElement();
        }
    }

    public class WizardStepChangeEventArgs
    {
        public int TargetIndex { get; set; }
        public bool IsCancelled { get; set; }
    }

    public class TelerikWizard : ComponentBase
    {
        internal readonly List<WizardStep> Steps = new List<WizardStep>();

        [Parameter] public int Value { get; set; }
        [Parameter] public EventCallback<int> ValueChanged { get; set; }
        [Parameter] public string Class { get; set; }
        [Parameter] public RenderFragment WizardSteps { get; set; }
        [Parameter] public RenderFragment<int> WizardButtons { get; set; }

        internal void AddStep(WizardStep step)
        {
            if (!Steps.Contains(step))
            {
                Steps.Add(step);
                StateHasChanged();
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "k-wizard " + Class);
            builder.OpenComponent<CascadingValue<TelerikWizard>>(2);
            builder.AddAttribute(3, "Value", this);
            builder.AddAttribute(4, "IsFixed", true);
            builder.AddAttribute(5, "ChildContent", WizardSteps);
            builder.CloseComponent();
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "k-wizard-buttons k-actions");
            // Only the app's WizardButtons are rendered. Telerik's Wizard also shows a stepper of
            // step labels and default Previous, Next and Done buttons, and none of these exist
            // here.
            builder.AddContent(8, WizardButtons?.Invoke(Value));
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    public class WizardStep : ComponentBase
    {
        [CascadingParameter] public TelerikWizard Wizard { get; set; }
        /// <summary>
        /// Label is never shown in this stub; Telerik's Wizard shows it in the stepper.
        /// </summary>
        [Parameter] public string Label { get; set; }
        [Parameter] public RenderFragment Content { get; set; }

        protected override void OnInitialized()
        {
            Wizard?.AddStep(this);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (Wizard == null || Wizard.Steps.IndexOf(this) == Wizard.Value)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "k-wizard-step");
                builder.AddContent(2, Content);
                builder.CloseElement();
            }
        }
    }

    public class TelerikSplitter : ComponentBase
    {
        [Parameter] public SplitterOrientation Orientation { get; set; }
        [Parameter] public string Width { get; set; }
        [Parameter] public string Height { get; set; }
        [Parameter] public RenderFragment SplitterPanes { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "k-splitter");
            builder.AddAttribute(2, "style", $"display: flex; flex-direction: {(Orientation == SplitterOrientation.Horizontal ? "row" : "column")}; width: {Width}; height: {Height};");
            builder.AddContent(3, SplitterPanes);
            builder.CloseElement();
        }
    }

    public class SplitterPane : ComponentBase
    {
        [Parameter] public string Size { get; set; }
        [Parameter] public string Min { get; set; }
        [Parameter] public string Max { get; set; }
        /// <summary>
        /// Resizable and Collapsible are never read and no split bars are drawn, so panes can be
        /// neither dragged nor collapsed, unlike Telerik's Splitter.
        /// </summary>
        [Parameter] public bool Resizable { get; set; }
        [Parameter] public bool Collapsible { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "k-pane");
            // Min and Max become min-width and max-width even when the splitter is vertical;
            // Telerik's Splitter applies them along its orientation, which is height in that case.
            builder.AddAttribute(2, "style", Size == null ? "flex: 1; overflow: auto;" : $"flex: 0 0 {Size}; min-width: {Min}; max-width: {Max}; overflow: auto;");
            builder.AddContent(3, ChildContent);
            builder.CloseElement();
        }
    }

    public class UploadSelectEventArgs
    {
        public List<UploadFileInfo> Files { get; set; }
        public bool IsCancelled { get; set; }
    }

    public class UploadHttpRequest
    {
        public int Status { get; set; }
        public string StatusText { get; set; }
        public string ResponseType { get; set; }
        public string ResponseText { get; set; }
    }

    public class UploadSuccessEventArgs
    {
        public List<UploadFileInfo> Files { get; set; }
        public UploadHttpRequest Request { get; set; }
    }

    public class UploadErrorEventArgs
    {
        public List<UploadFileInfo> Files { get; set; }
        public UploadHttpRequest Request { get; set; }
    }

    /// <summary>A file input whose chosen file telerik-blazor.js posts to SaveUrl as the form field SaveField.</summary>
    public class TelerikUpload : ComponentBase, IDisposable
    {
        private readonly string elementId = "k-upload-" + Guid.NewGuid().ToString("N");
        private DotNetObjectReference<TelerikUpload> reference;
        private string status;

        [Inject] public IJSRuntime JSRuntime { get; set; }
        [Parameter] public string SaveUrl { get; set; }
        [Parameter] public string SaveField { get; set; } = "files";
        [Parameter] public EventCallback<UploadSelectEventArgs> OnSelect { get; set; }
        [Parameter] public EventCallback<UploadSuccessEventArgs> OnSuccess { get; set; }
        [Parameter] public EventCallback<UploadErrorEventArgs> OnError { get; set; }

        [JSInvokable]
        public async Task<bool> Select(List<UploadFileInfo> files)
        {
            var args = new UploadSelectEventArgs { Files = files };
            await OnSelect.InvokeAsync(args);
            status = args.IsCancelled ? null : "Uploading " + string.Join(", ", files.Select(x => x.Name)) + "...";
            StateHasChanged();
            return !args.IsCancelled;
        }

        [JSInvokable]
        public async Task Done(List<UploadFileInfo> files, UploadHttpRequest request)
        {
            if (request.Status >= 200 && request.Status < 300)
            {
                status = "Uploaded " + string.Join(", ", files.Select(x => x.Name)) + ".";
                await OnSuccess.InvokeAsync(new UploadSuccessEventArgs { Files = files, Request = request });
            }
            else
            {
                status = "Upload failed.";
                await OnError.InvokeAsync(new UploadErrorEventArgs { Files = files, Request = request });
            }

            StateHasChanged();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                reference = DotNetObjectReference.Create(this);
                await JSRuntime.InvokeVoidAsync("telerikBlazor.bindUpload", elementId, reference);
            }
        }

        public void Dispose()
        {
            reference?.Dispose();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "k-upload");
            builder.OpenElement(2, "input");
            builder.AddAttribute(3, "type", "file");
            builder.AddAttribute(4, "id", elementId);
            builder.AddAttribute(5, "data-save-url", SaveUrl);
            builder.AddAttribute(6, "data-save-field", SaveField);
            builder.CloseElement();
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "k-upload-status");
            // Progress shows as one line of text, where Telerik's Upload lists each file with its
            // progress and actions.
            builder.AddContent(9, status);
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    public class FileSelectEventArgs
    {
        public List<FileSelectFileInfo> Files { get; set; }
        public bool IsCancelled { get; set; }
    }

    /// <summary>A file input over Blazor's InputFile: the chosen files' contents are read into memory streams.</summary>
    public class TelerikFileSelect : ComponentBase
    {
        private List<FileSelectFileInfo> files = new List<FileSelectFileInfo>();

        [Parameter] public bool Multiple { get; set; } = true;
        [Parameter] public string Class { get; set; }
        [Parameter] public long MaxFileSize { get; set; } = 16 * 1024 * 1024;
        [Parameter] public EventCallback<FileSelectEventArgs> OnSelect { get; set; }
        [Parameter] public EventCallback<FileSelectEventArgs> OnRemove { get; set; }

        private async Task ChangeAsync(InputFileChangeEventArgs e)
        {
            var selected = new List<FileSelectFileInfo>();
            foreach (var file in Multiple ? e.GetMultipleFiles() : new[] { e.File })
            {
                var stream = new MemoryStream();
                // A file larger than MaxFileSize makes OpenReadStream throw, and the whole
                // selection then fails. Telerik's FileSelect instead keeps such a file in its list
                // and marks it as invalid.
                await file.OpenReadStream(MaxFileSize).CopyToAsync(stream);
                stream.Position = 0;
                selected.Add(new FileSelectFileInfo { Id = Guid.NewGuid().ToString(), Name = file.Name, Size = file.Size, Extension = Path.GetExtension(file.Name), Stream = stream });
            }

            if (files.Count > 0 && !Multiple)
            {
                await OnRemove.InvokeAsync(new FileSelectEventArgs { Files = files });
            }

            files = selected;
            await OnSelect.InvokeAsync(new FileSelectEventArgs { Files = selected });
        }

        private async Task RemoveAsync(FileSelectFileInfo file)
        {
            files.Remove(file);
            await OnRemove.InvokeAsync(new FileSelectEventArgs { Files = new List<FileSelectFileInfo> { file } });
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "k-upload k-fileselect " + Class);
            builder.OpenComponent<InputFile>(2);
            builder.AddAttribute(3, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, ChangeAsync));
            builder.AddAttribute(4, "multiple", Multiple);
            builder.CloseComponent();
            foreach (var file in files)
            {
                builder.OpenElement(5, "div");
                builder.SetKey(file);
                builder.AddAttribute(6, "class", "k-file");
                builder.AddContent(7, file.Name);
                builder.OpenElement(8, "button");
                builder.AddAttribute(9, "type", "button");
                builder.AddAttribute(10, "class", "k-button k-button-flat k-upload-action");
                builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveAsync(file)));
                builder.AddContent(12, "\u00D7");
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
        }
    }
}

namespace Telerik.Blazor.Components.Upload
{
    public class UploadFileInfo
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public long Size { get; set; }
        public string Extension { get; set; }
    }
}

namespace Telerik.Blazor.Components.FileSelect
{
    public class FileSelectFileInfo
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public long Size { get; set; }
        public string Extension { get; set; }
        public Stream Stream { get; set; }
    }
}
