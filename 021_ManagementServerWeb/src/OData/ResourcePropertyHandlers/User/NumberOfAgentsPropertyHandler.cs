/*
 * Supplies a user's NumberOfAgents during OData output, where ODataResourceProcessor picks it by
 * PropertyName. It totals the agents of every group accessible to the user's name.
 */
using ManagementServer.Service.BLL.Repository;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Data.Entity;
using System.Linq;

namespace ManagementServer.Web.OData.ResourcePropertyHandlers.User
{
    public class NumberOfAgentsPropertyHandler : IODataResourcePropertyHandler<Common.Models.User, long>
    {
        public string PropertyName
        {
            get { return $"{nameof(Common.Models.User.NumberOfAgents)}"; }
        }

        public long Handle(Common.Models.User user, IServiceProvider serviceProvider)
        {
            using var serviceScope = serviceProvider.CreateScope();

            UserRepository userRepository = serviceScope.ServiceProvider.GetService<UserRepository>();
            // Include loads each group's agents with the query, and AsEnumerable moves the Sum
            // into memory; no accessible groups gives 0.
            return userRepository.AccessibleGroups(user.UserName).Include(x => x.agents).AsEnumerable().Sum(x => x.agents.Count);
        }
    }
}
