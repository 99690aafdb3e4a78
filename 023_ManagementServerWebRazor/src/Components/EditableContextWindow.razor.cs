/*
 * Base for edit windows bound to a context object. Becoming visible wraps the current context in a
 * new Caretaker and calls BeginEdit. OnUpdate validates, calls EndEdit, hides the window and
 * raises the change callbacks. CancelAndHideAsync calls CancelEdit and then hides. After a render
 * in which the window is visible with a nonzero MinimumHeight, a JavaScript call makes it
 * resizable.
 */
using ManagementServer.Web.Razor.DesignPatterns;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using System.Threading.Tasks;

namespace ManagementServer.Web.Razor.Components
{
    public abstract class EditableContextWindow<T> : ComponentBase
    {
        private bool visible;
        /// <summary>
        /// Set after the first successful resizable call, so the JavaScript runs once per component
        /// instance.
        /// </summary>
        private bool setResizable;

        [Parameter] public bool Editable { get; set; }
        [Parameter] public virtual T Context { get; set; }
        [Parameter] public EditContext EditContext { get; set; }
        [Parameter] public EventCallback<T> ContextChanged { get; set; }
        [Parameter] public EventCallback<T> OnContextChanged { get; set; }
        /// <summary>
        /// The equality check keeps the assignment inside OnVisibleChangedAsync from firing the
        /// handler again.
        /// </summary>
        [Parameter] public bool Visible { get => visible; set { if (visible != value) { visible = value; InvokeAsync(() => OnVisibleChangedAsync(visible)); } } }
        [Parameter] public EventCallback<bool> VisibleChanged { get; set; }
        [Parameter] public int MinimumHeight { get; set; }
        [Parameter] public int? MaximumHeight { get; set; }
        protected Caretaker<T> EditableContext { get; set; }
        [Inject] private IJSRuntime JSRuntime { get; set; }

        protected async Task OnVisibleChangedAsync(bool isVisible)
        {
            Visible = isVisible;
            await VisibleChanged.InvokeAsync(Visible);

            if (Visible)
            {
                // A fresh Caretaker is made on each opening, so edits from an earlier opening do
                // not carry over.
                EditableContext = new Caretaker<T>(Context);
                EditableContext.BeginEdit();
            }
        }
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Left zero, MinimumHeight turns resizing off, and a null MaximumHeight is passed
            // through unchanged.
            if (!setResizable && Visible && MinimumHeight != 0)
            {
                await JSRuntime.InvokeVoidAsync(
                    "BlazorSetResizable",
                    ".window-resizable",
                    MinimumHeight,
                    MaximumHeight);
                setResizable = true;
            }

            await base.OnAfterRenderAsync(firstRender);
        }
        protected virtual async Task OnUpdate()
        {
            // If validation fails, the window stays open and no edit is ended and no callback is
            // raised.
            if (!EditContext.Validate())
            {
                return;
            }

            EditableContext.EndEdit();
            Visible = false;
            await VisibleChanged.InvokeAsync(Visible);
            // Both ContextChanged and OnContextChanged receive the same edited context object.
            await ContextChanged.InvokeAsync(Context);
            await OnContextChanged.InvokeAsync(Context);
        }
        protected virtual async Task CancelAndHideAsync()
        {
            Cancel();
            await HideAsync();
        }
        protected void Cancel()
        {
            EditableContext.CancelEdit();
        }
        protected async Task HideAsync()
        {
            Visible = false;
            await VisibleChanged.InvokeAsync(Visible);
        }
    }
}
