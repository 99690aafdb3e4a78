// Stands in for Telerik UI for Blazor's TelerikTreeView: nested (ItemsField) or flat (IdField/ParentIdField) data,
// expanding on demand (OnExpand, HasChildrenField), item templates, single selection and item clicks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Components.TreeView;

namespace Telerik.Blazor.Components
{
    public class TreeViewExpandEventArgs
    {
        public TreeViewExpandEventArgs(object item, bool expanded)
        {
            Item = item;
            Expanded = expanded;
        }

        public object Item { get; set; }
        public bool Expanded { get; set; }
        public bool ShouldRender { get; set; }
    }

    public class TreeViewItemClickEventArgs
    {
        public TreeViewItemClickEventArgs(object item, EventArgs eventArgs)
        {
            Item = item;
            EventArgs = eventArgs;
        }

        public object Item { get; set; }
        public EventArgs EventArgs { get; set; }
        public bool ShouldRender { get; set; }
    }

    public class TreeViewBinding : ComponentBase
    {
        [CascadingParameter] public TelerikTreeView TreeView { get; set; }
        [Parameter] public string TextField { get; set; } = TreeViewFields.Text;
        [Parameter] public string ItemsField { get; set; } = TreeViewFields.Items;
        [Parameter] public string HasChildrenField { get; set; } = TreeViewFields.HasChildren;
        /// <summary>
        /// IconField is never read when rendering, so items show no icon, unlike Telerik, which
        /// renders the icon this field names.
        /// </summary>
        [Parameter] public string IconField { get; set; } = TreeViewFields.Icon;
        [Parameter] public string IdField { get; set; } = TreeViewFields.Id;
        [Parameter] public string ParentIdField { get; set; } = TreeViewFields.ParentId;
        [Parameter] public RenderFragment<object> ItemTemplate { get; set; }

        protected override void OnParametersSet()
        {
            TreeView?.SetBinding(this);
        }
    }

    public class TelerikTreeView : ComponentBase
    {
        private readonly HashSet<object> expanded = new HashSet<object>();
        /// <summary>
        /// One binding, the last TreeViewBinding to set its parameters, serves every level. Telerik
        /// instead lets several bindings each apply to one level.
        /// </summary>
        private TreeViewBinding binding = new TreeViewBinding();

        [Parameter] public IEnumerable<object> Data { get; set; }
        [Parameter] public string Id { get; set; }
        [Parameter] public TreeViewSelectionMode SelectionMode { get; set; }
        /// <summary>
        /// CheckBoxMode is stored but never read, so no checkboxes render, unlike Telerik, which
        /// shows one for each item when the mode is not None.
        /// </summary>
        [Parameter] public TreeViewCheckBoxMode CheckBoxMode { get; set; }
        [Parameter] public IEnumerable<object> SelectedItems { get; set; }
        [Parameter] public EventCallback<IEnumerable<object>> SelectedItemsChanged { get; set; }
        [Parameter] public EventCallback<TreeViewExpandEventArgs> OnExpand { get; set; }
        [Parameter] public EventCallback<TreeViewItemClickEventArgs> OnItemClick { get; set; }
        [Parameter] public RenderFragment TreeViewBindings { get; set; }

        internal void SetBinding(TreeViewBinding value)
        {
            if (binding != value)
            {
                binding = value;
                InvokeAsync(StateHasChanged);
            }
        }

        private bool Nested(object item) => item.GetType().GetProperty(binding.ItemsField) != null;

        private List<object> Children(object item)
        {
            if (Nested(item))
            {
                return ((Values.Read(item, binding.ItemsField) as IEnumerable) ?? Enumerable.Empty<object>()).Cast<object>().ToList();
            }

            var id = Values.Read(item, binding.IdField);
            return (Data ?? Enumerable.Empty<object>()).Where(x => id != null && Equals(Values.Read(x, binding.ParentIdField), id)).ToList();
        }

        private IEnumerable<object> Roots()
        {
            var data = (Data ?? Enumerable.Empty<object>()).ToList();
            if (data.Count == 0 || Nested(data[0]) || data[0].GetType().GetProperty(binding.ParentIdField) == null)
            {
                return data;
            }

            var ids = new HashSet<object>(data.Select(x => Values.Read(x, binding.IdField)).Where(x => x != null));
            return data.Where(x => Values.Read(x, binding.ParentIdField) == null || !ids.Contains(Values.Read(x, binding.ParentIdField)));
        }

        private async Task ToggleAsync(object item)
        {
            bool open = !expanded.Contains(item);
            if (open)
            {
                expanded.Add(item);
            }
            else
            {
                expanded.Remove(item);
            }

            await OnExpand.InvokeAsync(new TreeViewExpandEventArgs(item, open));
        }

        private async Task ClickAsync(object item, MouseEventArgs e)
        {
            await OnItemClick.InvokeAsync(new TreeViewItemClickEventArgs(item, e));
            if (SelectionMode != TreeViewSelectionMode.None)
            {
                var selected = SelectionMode == TreeViewSelectionMode.Single ? new List<object>() : (SelectedItems ?? Enumerable.Empty<object>()).ToList();
                selected.Add(item);
                await SelectedItemsChanged.InvokeAsync(selected);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", Id);
            builder.AddAttribute(2, "class", "k-treeview");
            builder.OpenComponent<CascadingValue<TelerikTreeView>>(3);
            builder.AddAttribute(4, "Value", this);
            builder.AddAttribute(5, "IsFixed", true);
            builder.AddAttribute(6, "ChildContent", TreeViewBindings);
            builder.CloseComponent();
            builder.OpenRegion(7);
            RenderLevel(builder, Roots());
            builder.CloseRegion();
            builder.CloseElement();
        }

        private void RenderLevel(RenderTreeBuilder builder, IEnumerable<object> items)
        {
            builder.OpenElement(0, "ul");
            builder.AddAttribute(1, "class", "k-treeview-group");
            foreach (var item in items)
            {
                var children = Children(item);
                bool hasChildren = children.Count > 0 || Values.Read(item, binding.HasChildrenField) as bool? == true;
                bool open = expanded.Contains(item);
                bool selected = SelectedItems != null && SelectedItems.Contains(item);
                builder.OpenElement(2, "li");
                builder.SetKey(item);
                builder.AddAttribute(3, "class", "k-treeview-item");
                builder.OpenElement(4, "span");
                builder.AddAttribute(5, "class", "k-treeview-toggle");
                builder.AddAttribute(6, "style", "display: inline-block; width: 1.2em; cursor: pointer;");
                if (hasChildren)
                {
                    builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleAsync(item)));
                    builder.AddContent(8, open ? "\u25BE" : "\u25B8");
                }

                builder.CloseElement();
                builder.OpenElement(9, "span");
                builder.AddAttribute(10, "class", "k-treeview-leaf" + (selected ? " k-selected" : string.Empty));
                builder.AddAttribute(11, "style", "cursor: pointer;");
                builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => ClickAsync(item, e)));
                if (binding.ItemTemplate != null)
                {
                    builder.AddContent(13, binding.ItemTemplate(item));
                }
                else
                {
                    builder.AddContent(14, Values.Read(item, binding.TextField)?.ToString());
                }

                builder.CloseElement();
                if (open && children.Count > 0)
                {
                    builder.OpenRegion(15);
                    RenderLevel(builder, children);
                    builder.CloseRegion();
                }

                builder.CloseElement();
            }

            builder.CloseElement();
        }
    }
}

namespace Telerik.Blazor.Components.TreeView
{
    /// <summary>The item fields a tree view reads when its binding names none.</summary>
    internal static class TreeViewFields
    {
        public const string Text = "Text";
        public const string Items = "Items";
        public const string HasChildren = "HasChildren";
        public const string Icon = "Icon";
        public const string Id = "Id";
        public const string ParentId = "ParentId";
    }
}
