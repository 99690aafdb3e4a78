/*
 * Swaps the custom email server's authentication object to match a toggle, then refreshes the
 * notification form.
 */
using System.Threading.Tasks;
using ManagementServer.Web.Common.Models.Jobs.Settings;
using Microsoft.AspNetCore.Components;

namespace ManagementServer.Web.Razor.Components
{
    public partial class BackupSettings : EditableContextWindow<Common.Models.Jobs.Settings.BackupSettings>
    {
        private async Task OnAuthenticationChangedAsync(object newValue)
        {
            // newValue must be a boxed bool, and Context.Email must be SendEmailNotifications with
            // a CustomEmailServer, or the casts throw.
            if ((bool)newValue)
            {
                (((Context.Email as SendEmailNotifications).EmailServer as CustomEmailServer).Authentication) = new Authentication();
            }
            else
            {
                (((Context.Email as SendEmailNotifications).EmailServer as CustomEmailServer).Authentication) = new NoAuthentication();
            }

            // Runs after the swap, so the refresh sees the new object.
            await RefreshNotificationForm();
        }
    }
}
