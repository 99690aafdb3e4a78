/*
 * Checks the database's view-state records for a row matching a given user, page and component,
 * comparing page and component names without regard to letter case.
 */
using ManagementServer.Database.Model;
using System;
using System.Linq;

namespace ManagementServer.Service.BLL.Repository
{
    public class ViewStateRepository
    {
        private readonly ManagementServerDatabase context;

        public ViewStateRepository(ManagementServerDatabase context)
        {
            this.context = context;
        }

        public bool IsUseridPageAndComponentCombinationUnique(long userid, string page, string component)
        {
            // Returns true when at least one matching row already exists and false when none does.
            return context.ViewStates.Any(u => u.UserId == userid &&
                                                u.Page.ToLower() == page.ToLower() &&
                                                u.Component.ToLower() == component.ToLower());
        }        
    }
}
