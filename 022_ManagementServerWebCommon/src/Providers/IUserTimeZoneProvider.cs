/*
 * Holds a user time zone, which can be set directly or derived from an HTTP context.
 */
using System;

namespace ManagementServer.Web.Common.Providers
{
    public interface IUserTimeZoneProvider
    {
        TimeZoneInfo UserTimeZoneInfo { get; set; }

        void SetUserTimeZoneInfo(Microsoft.AspNetCore.Http.HttpContext context);
    }
}
