using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using Microsoft.Extensions.Logging.Abstractions;

namespace ManagementServer.EFProviders.Security
{
    /// <summary>
    /// Checks the credentials each management request carries (CultureInfoInspector) against the users
    /// table: a manager's password, or an API key; and names the permissions of the user's role, which
    /// become the request principal's roles. Only enabled accounts that are not locked out pass.
    /// </summary>
    public class EFMembershipProvider : IMembershipProvider, IRoleProvider
    {
        private int? commandTimeoutInSeconds;

        public string Name { get; private set; } = nameof(EFMembershipProvider);

        public void Initialize(string name, NameValueCollection config)
        {
            this.Name = name ?? this.Name;
            if (int.TryParse(config["commandTimeoutInSeconds"], out var commandTimeout))
            {
                this.commandTimeoutInSeconds = commandTimeout;
            }
        }

        public bool ValidateUserByApiKey(string username, Guid apiKey)
        {
            using (var context = new ManagementServerDatabase(this.commandTimeoutInSeconds))
            {
                // The key is compared here rather than in SQL: SQLite stores it as text, the query would bind it as bytes.
                var user = context.users.SingleOrDefault(u => u.UserName == username && u.Enabled && u.IsLockedOut == false);
                return user != null && user.ApiKey == apiKey;
            }
        }

        public bool ValidateUser(string username, string password)
        {
            using (var context = new ManagementServerDatabase(this.commandTimeoutInSeconds))
            {
                var user = context.users.SingleOrDefault(u => u.UserName == username && u.Enabled && u.IsLockedOut == false);
                return user != null && new ApplicationUserPasswordHasher().VerifyHashedPassword(null, user.UserPassword, password) == Microsoft.AspNetCore.Identity.PasswordVerificationResult.Success;
            }
        }

        public string[] GetRolesForUser(string username)
        {
            using (var context = new ManagementServerDatabase(this.commandTimeoutInSeconds))
            {
                var store = new ApplicationUserStore(context, NullLogger<ApplicationUserStore>.Instance);
                return store.GetRolesAsync(new ApplicationUser { UserName = username }, CancellationToken.None).Result.ToArray();
            }
        }
    }
}
