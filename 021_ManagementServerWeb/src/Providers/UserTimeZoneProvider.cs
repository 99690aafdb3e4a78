/*
 * Resolves the signed-in user's time zone for a request and stores it in UserTimeZoneInfo. The
 * user's saved preference comes first, then the "UserTimeZoneCookie" request cookie, then UTC. A
 * null context, an anonymous user or an unknown user name returns early and leaves the property as
 * it was.
 */
using System;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Common.Providers;
using TimeZoneConverter;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace ManagementServer.Web.Providers
{
    public class UserTimeZoneProvider : IUserTimeZoneProvider
    {
        public TimeZoneInfo UserTimeZoneInfo { get; set; }

        public void SetUserTimeZoneInfo(HttpContext context)
        {
            if (context == null)
            {
                return;
            }
            var identity = context.User.Identity;

            if (!identity.IsAuthenticated)
            {
                return;
            }

            var username = identity.Name;
            // The repository is resolved from the request's own service scope.
            var userRepository = context.RequestServices.GetRequiredService<UserRepository>(); 
            var user = userRepository.Get(username);

            if (user == default)
            {
                return;
            }

            var userPreferences = userRepository.GetUserPreferences(user.UserId);

            var timeZone = userPreferences?.TimeZone;
            // The cookie is read only when the preference is null. An empty-string preference
            // skips the cookie and falls to UTC below.
            if (timeZone == null && context.Request.Cookies.ContainsKey("UserTimeZoneCookie"))
            {
                timeZone = context.Request.Cookies["UserTimeZoneCookie"];
            }

            if (string.IsNullOrWhiteSpace(timeZone))
            {
                timeZone = TimeZoneInfo.Utc.Id;
            }

            // TZConvert accepts both Windows and IANA ids, so either form stored in preferences or
            // the cookie resolves. An unrecognised id makes it throw.
            UserTimeZoneInfo = TZConvert.GetTimeZoneInfo(timeZone);
        }
    }
}
