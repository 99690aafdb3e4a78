/*
 * Shows a one-time success popup when a query-string flag is present, then strips that flag from
 * the URL. Pages derive from this class and get the NotificationService that the root component
 * cascades.
 */
using ManagementServer.Web.Razor.Services;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;

using System;

using Telerik.Blazor.Components;

namespace ManagementServer.Web.Razor.Pages
{
	public class BaseNotificationMessage : ComponentBase
    {
        [Inject]
        protected NavigationManager NavigationManager { get; set; }
        [CascadingParameter]
        protected NotificationService NotificationService { get; set; }

        /// <summary>
        /// Does nothing unless the parameter named by notifyType exists and converts to true. For
        /// example, with notifyType "saved", the URL path?saved=true&amp;page=2 shows the popup and
        /// then navigates to path?page=2. If no other parameters remain, it navigates to the bare
        /// path.
        /// </summary>
        public void DisplayMessage(string notifyType, string notifyMessage)
        {
            var uri = NavigationManager.ToAbsoluteUri(NavigationManager.Uri);
            var query = QueryHelpers.ParseQuery(uri.Query);
            if (!query.TryGetValue(notifyType, out var customizedValue))
            {
                return;
            }

            if (!Convert.ToBoolean(customizedValue))
            {
                return;
            }

            DisplayNotification(notifyMessage);
            query.Remove(notifyType); // Remove the notify query parameter
            var newPath = uri.GetLeftPart(UriPartial.Path);
            string newPathWithQuery = query.Count > 0 ? newPath + QueryString.Create(query).ToUriComponent() : newPath;
            NavigationManager.NavigateTo(newPathWithQuery, false); // No not reload the base uri with forceLoad
        }

        public void DisplayNotification(string notifyMessage)
        {
			// Requires the cascaded service's Instance to be set by the root's reference capture.
			// The popup closes after 7000 ms.
			NotificationService.Instance.Show(new NotificationModel()
            {
                Text = notifyMessage,
                ThemeColor = "success",
                ShowIcon = true,
                CloseAfter = 7000
            });
        }
    }
}
