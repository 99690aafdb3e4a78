using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Models;
using ManagementServer.Service.BLL.Repository;
using Microsoft.AspNetCore.Mvc;
using Scriban;
using Scriban.Runtime;

namespace ManagementServer.Web.Services
{
    /// <summary>
    /// Sends the user registration e-mail. Its subject and body are the stored templates (Liquid syntax:
    /// {% if (user.Password != '') %} ... {% else %} ... {% endif %}, {{LoginUrl}}, {{SetPasswordUrl}}).
    /// </summary>
    public class EmailService
    {
        private readonly ApplicationSettingsRepository applicationSettingsRepository;

        public EmailService(ApplicationSettingsRepository applicationSettingsRepository)
        {
            this.applicationSettingsRepository = applicationSettingsRepository;
        }

        /// <summary>
        /// Sends the stored registration message to the user's own address over the stored e-mail server.
        /// </summary>
        public void SendUserRegistrationEmail(IUrlHelper url, string scheme, user user, string code)
        {
            var settings = applicationSettingsRepository.GetUserRegistrationSettings(true);
            SendUserRegistrationEmail(settings, user.EmailAddress, settings.UserRegistrationNotificationSubject, settings.UserRegistrationNotificationBody, url, scheme, user, code);
        }

        public void SendUserRegistrationEmail(UserRegistrationApplicationSettings settings, string emailAddress, string subject, string body, IUrlHelper url, string scheme, user user, string code)
        {
            var values = new ScriptObject();
            var userValues = new ScriptObject();
            userValues["UserName"] = user.UserName;
            userValues["Password"] = user.UserPassword ?? string.Empty;
            userValues["EmailAddress"] = user.EmailAddress;
            values["user"] = userValues;
            values["LoginUrl"] = url.Action("Login", "Account", null, scheme);
            // The page a user who must set a password lands on once signed in.
            values["SetPasswordUrl"] = url.Action("ChangePassword", "Manage", new { userName = user.UserName, code }, scheme);

            var emailMessage = new EmailMessage(emailAddress, Render(subject, values), Render(body, values), true);
            new EmailServer(settings).Send(emailMessage);
        }

        private static string Render(string text, ScriptObject values)
        {
            var context = new TemplateContext();
            context.PushGlobal(values);
            return Template.ParseLiquid(text ?? string.Empty).Render(context);
        }
    }
}
