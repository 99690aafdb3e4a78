/*
 * Holds the shared Telerik notification component that the root component captures.
 */
using Telerik.Blazor.Components;

namespace ManagementServer.Web.Razor.Services;

public class NotificationService
{
    public TelerikNotification Instance { get; set; }
}
