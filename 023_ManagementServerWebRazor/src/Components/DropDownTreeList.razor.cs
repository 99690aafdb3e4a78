/*
 * Drop-down holding a tree list whose selection is exchanged with the parent as a nullable item
 * id. A click picks one item, closes or opens the popup, and reports that item's Id. When the
 * parent passes a different id, the selected item is looked up in TreeData again.
 */
using ManagementServer.Web.Common.Models;
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;
using System.Linq;
using Telerik.Blazor.Components;

namespace ManagementServer.Web.Razor.Components
{
    public partial class DropDownTreeList : ComponentBase
    {
        /// <summary>
        /// Holds zero or one item: it is empty when no tree item matches the id.
        /// </summary>
        private List<TreeListItem> selectedItems = new List<TreeListItem>();
        private TelerikAnimationContainer dropdown;
        private bool dropDownShown;
        /// <summary>
        /// Last id taken from the parent, so the selection is looked up again only when the
        /// parameter actually changes, not on every render.
        /// </summary>
        private long? selectedItemId;

        [Parameter] public string Id { get; set; }
        [Parameter] public IEnumerable<TreeListItem> TreeData { get; set; }
        [Parameter] public bool Enabled { get; set; } = true;
        [Parameter] public long? SelectedItemId { get; set; }
        [Parameter] public EventCallback<long?> SelectedItemIdChanged { get; set; }

        public void ProcessSelectedItems(IEnumerable<object> item)
        {
            // Needs at least one element in the selection, because First throws on an empty
            // sequence.
            selectedItems = new List<TreeListItem>() { (TreeListItem)item.First() };
            ToggleDropdown();
            SelectedItemIdChanged.InvokeAsync(selectedItems.First().Id);
        }
        protected override void OnParametersSet()
        {
            if (selectedItemId != SelectedItemId)
            {
                selectedItemId = SelectedItemId;
                selectedItems = TreeData.Where(x => x.Id == selectedItemId).ToList();
            }
        }
        private void ToggleDropdown()
        {
            dropDownShown = !dropDownShown;
            // The popup's toggle is started without being awaited, while the flag changes at once.
            _ = dropdown.ToggleAsync();
        }
    }
}
