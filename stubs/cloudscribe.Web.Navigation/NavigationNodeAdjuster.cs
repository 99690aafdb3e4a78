// Stands in for cloudscribe.Web.Navigation.NavigationNodeAdjuster: changes the text and link of one site-map node
// for the current request, kept in HttpContext.Items where the navigation view reads it.
using Microsoft.AspNetCore.Http;

namespace cloudscribe.Web.Navigation
{
    public class NavigationNodeAdjuster
    {
        public const string KeyPrefix = "navNodeAdjust";

        private readonly HttpContext context;

        public NavigationNodeAdjuster(HttpContext context)
        {
            this.context = context;
        }

        public string KeyToAdjust { get; set; }

        public string AdjustedText { get; set; }

        public string AdjustedUrl { get; set; }

        public string ViewFilterName { get; set; } = string.Empty;

        public void AddToContext()
        {
            context.Items[KeyPrefix + ViewFilterName + KeyToAdjust] = this;
        }
    }
}
