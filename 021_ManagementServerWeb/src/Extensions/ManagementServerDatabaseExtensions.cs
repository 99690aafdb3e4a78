/*
 * Builds a composable query of actions whose linked user's UserName equals userName; it runs only
 * when enumerated.
 */
using ManagementServer.Database.Model;
using System.Linq;

namespace ManagementServer.Web.Extensions
{
    public static class ManagementServerDatabaseExtensions
    {
        public static IQueryable<action> UserTriggers(this ManagementServerDatabase context, string userName)
        {
            return context.actions.Where(x => x.user.UserName == userName);
        }
    }
}
