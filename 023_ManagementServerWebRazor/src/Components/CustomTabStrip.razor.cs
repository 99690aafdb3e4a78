/*
 * Wraps a tab strip so that the selected tab and the URL fragment follow each other, with the text
 * in Tabs used as the fragment for each tab index. On initialization it subscribes to location
 * changes and reads the current URL once, so a link that carries a fragment opens on the matching
 * tab; Dispose removes the subscription. A tab click goes through TabChangedHandlerAsync, which
 * lets the parent cancel through TabIndexChanging, rewrites the fragment, and then sets and
 * reports ActiveTabIndex itself.
 */
using ManagementServer.Web.Razor.Components.EventArgs;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ManagementServer.Web.Razor.Components
{
    public sealed class CustomTabStrip : ComponentBase, IDisposable
    {
        [Parameter]
        public Dictionary<int, string> Tabs { get; set; }

        [Parameter]
        public int ActiveTabIndex { get; set; }

        [Parameter]
        public EventCallback<int> ActiveTabIndexChanged { get; set; }

        [Parameter]
        public EventCallback<TabIndexChangeEventArgs> TabIndexChanging { get; set; }

        [Parameter]
        public bool PersistTabContent { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        public void Dispose()
        {
            NavigationManager.LocationChanged -= LocationChangedHandler;
        }

        protected override async Task OnInitializedAsync()
        {
            NavigationManager.LocationChanged += LocationChangedHandler;
            // Called directly with null arguments, which the handler never reads, so a fragment
            // already in the URL selects its tab on first load.
            LocationChangedHandler(null, null);
            await base.OnInitializedAsync();
        }

        private async Task TabChangedHandlerAsync(int newTabIndex)
        {
            var args = new TabIndexChangeEventArgs(ActiveTabIndex, newTabIndex);
            await TabIndexChanging.InvokeAsync(args);
            if (args.Cancel)
                return;

            // Example: with Tabs {0:"General", 1:"Users"} and newTabIndex 1,
            // ".../settings#General" becomes ".../settings#Users", and ".../settings" becomes
            // ".../settings#Users".
            var uf = "#" + Tabs[newTabIndex];
            var uri = new Uri(NavigationManager.Uri, UriKind.Absolute);
            var url = (uri.Fragment.Length > 0) ? uri.ToString().Replace(uri.Fragment, uf) : $"{uri}{uf}";
            NavigationManager.NavigateTo(url, false);
            // Blazor (.NET 8 on) raises no LocationChanged for a change of the fragment alone.
            ActiveTabIndex = newTabIndex;
            await ActiveTabIndexChanged.InvokeAsync(ActiveTabIndex);
        }

        private void LocationChangedHandler(object sender, LocationChangedEventArgs e)
        {
            string fragment = new Uri(NavigationManager.Uri, UriKind.Absolute).Fragment;
            // The Uri fragment keeps its leading '#' and its escaping, so "#User%20List" becomes
            // "User List" before it is compared with tab names; an empty fragment leaves the
            // current tab unchanged.
            fragment = Uri.UnescapeDataString(fragment.TrimStart('#'));
            if (string.IsNullOrEmpty(fragment))
                return;

            // SingleOrDefault throws if two tabs share the same text; if nothing matches, it
            // returns the default pair, which the next line detects.
            var tabIndex = Tabs.SingleOrDefault(x => x.Value == fragment);
            if (tabIndex.Equals(default(KeyValuePair<int,string>)))
                tabIndex = Tabs.ElementAt(0); // set to default page
            this.ActiveTabIndex = tabIndex.Key;
            this.ActiveTabIndexChanged.InvokeAsync(this.ActiveTabIndex);
            StateHasChanged();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Telerik.Blazor.Components.TelerikTabStrip>(0);
            builder.AddAttribute(1, "ActiveTabIndex", ActiveTabIndex);
            // Clicks are routed to TabChangedHandlerAsync rather than setting the index directly,
            // so cancellation and the URL update happen first.
            builder.AddAttribute(2, "ActiveTabIndexChanged", EventCallback.Factory.Create<int>(this, TabChangedHandlerAsync));
            builder.AddAttribute(3, "PersistTabContent", PersistTabContent);
            builder.AddAttribute(4, "ChildContent", ChildContent);
            builder.CloseComponent();
        }
    }
}
