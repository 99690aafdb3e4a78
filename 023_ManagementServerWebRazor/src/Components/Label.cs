/*
 * Renders a form label whose for attribute and text come from the member named in the For
 * expression. ForId, when set, replaces the target id. The text comes first from the member's
 * Display attribute name, then from its DisplayName attribute, then from the member name itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ManagementServer.Web.Razor.Components
{
    public class Label<T> : ComponentBase
    {
        [Parameter]
        public string ForId { get; set; }

        [Parameter] public Expression<Func<T>> For { get; set; }

        [Parameter] public string Class { get; set; }

        [Parameter(CaptureUnmatchedValues = true)]
        public IDictionary<string, object> AdditionalAttributes { get; set; }

        /// <summary>
        /// ForId takes precedence; GetMemberName only runs when ForId is null.
        /// </summary>
        private string memberName => ForId ?? GetMemberName();

        private string label => GetDisplayName();

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "label");
            __builder.AddAttribute(1, "for", memberName);
            __builder.AddAttribute(2, "class", "k-label k-form-label " + Class);
            __builder.AddMultipleAttributes(3, AdditionalAttributes);
            __builder.AddContent(4, label);
            __builder.CloseElement();
        }

        private string GetMemberName()
        {
            // For must be a direct member access such as () => model.Email, or the cast throws.
            // For is always needed, because the label text is derived from it even when ForId is
            // set.
            var member = (MemberExpression)For.Body;

            return member.Member.Name;
        }

        private string GetDisplayName()
        {
            var member = (MemberExpression)For.Body;

            var displayName = member.Member.GetCustomAttribute<DisplayAttribute>()?.GetName();

            // An empty Display name falls through to DisplayName. For example, [Display(Name =
            // "")] together with [DisplayName("E-mail")] yields E-mail.
            if (string.IsNullOrEmpty(displayName))
            {
                displayName = member.Member.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName;
            }

            return displayName ?? member.Member?.Name ?? "";
        }
    }
}
