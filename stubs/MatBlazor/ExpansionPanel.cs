// Stands in for MatBlazor's MatAccordion, MatExpansionPanel, MatExpansionPanelSummary, MatExpansionPanelHeader and
// MatExpansionPanelDetails: a <details> element the browser opens and closes.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace MatBlazor
{
    /// <summary>
    /// Each component wraps its ChildContent in one fixed element and class and takes no other
    /// parameter, so MatBlazor options such as Expanded are missing.
    /// </summary>
    public abstract class MatElement : ComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected abstract string Element { get; }

        protected abstract string CssClass { get; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, Element);
            builder.AddAttribute(1, "class", CssClass);
            builder.AddContent(2, ChildContent);
            builder.CloseElement();
        }
    }

    public class MatAccordion : MatElement
    {
        protected override string Element => "div";
        protected override string CssClass => "mat-accordion";
    }

    public class MatExpansionPanel : MatElement
    {
        protected override string Element => "details";
        protected override string CssClass => "mat-expansion-panel";
    }

    public class MatExpansionPanelSummary : MatElement
    {
        protected override string Element => "summary";
        protected override string CssClass => "mat-expansion-panel-summary";
    }

    public class MatExpansionPanelHeader : MatElement
    {
        protected override string Element => "span";
        protected override string CssClass => "mat-expansion-panel-header";
    }

    public class MatExpansionPanelDetails : MatElement
    {
        protected override string Element => "div";
        protected override string CssClass => "mat-expansion-panel-details";
    }
}
