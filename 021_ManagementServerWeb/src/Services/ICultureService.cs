/*
 * Sets the current culture based on the given HTTP request context.
 */
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.Services
{
    public interface ICultureService
    {
        void SetCurrentCulture(HttpContext context);
    }
}
