/*
 * Supplies a user's NumberOfAgentsRunningOnMicrosoftWindowsServerOperatingSystem when the user is
 * serialized over OData. ODataResourceProcessor selects it by the user and long type pair plus a
 * matching PropertyName, and UserRepository computes the count from the user name.
 */
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Common.Models;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace ManagementServer.Web.OData.ResourcePropertyHandlers.User
{
    public class NumberOfAgentsRunningOnMicrosoftWindowsServerOperatingSystemPropertyHandler : IODataResourcePropertyHandler<Common.Models.User, long>
    {
        public string PropertyName
        {
            get { return $"{nameof(Common.Models.User.NumberOfAgentsRunningOnMicrosoftWindowsServerOperatingSystem)}"; }
        }

        public long Handle(Common.Models.User user, IServiceProvider serviceProvider)
        {
            // The scope owns the repository resolved below and disposes its scoped services when
            // Handle returns, so each call works with a fresh instance.
            using var serviceScope = serviceProvider.CreateScope();

            UserRepository userRepository = serviceScope.ServiceProvider.GetService<UserRepository>();
            long numberOfAgentsRunningOnMicrosoftWindowsServerOperatingSystem = userRepository.GetNumberOfAgentsRunningOnMicrosoftWindowsServerOperatingSystem(user.UserName);
            return numberOfAgentsRunningOnMicrosoftWindowsServerOperatingSystem;
        }
    }
}
