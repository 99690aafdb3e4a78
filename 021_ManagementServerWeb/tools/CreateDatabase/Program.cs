using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading;
using ManagementServer.Database.Model;
using ManagementServer.EFProviders.Security;
using Microsoft.Extensions.Logging.Abstractions;

namespace ManagementServer.Web.Tools
{
    /// <summary>
    /// CreateDatabase &lt;database file&gt; [--user &lt;name&gt; --password &lt;password&gt;]
    /// Creates (or recreates: an existing file is replaced) the database the web server and the
    /// management service share, with the installer's seed data; with --user a user with the seeded
    /// Administrator role is created the way the web server creates users (014's user store and
    /// password hasher). The built-in "admin" stays as seeded.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 1 && !(args.Length == 5 && args[1] == "--user" && args[3] == "--password"))
            {
                Console.Error.WriteLine("usage: CreateDatabase <database file> [--user <name> --password <password>]");
                return 2;
            }

            var databaseFile = Path.GetFullPath(args[0]);
            var directory = Path.GetDirectoryName(databaseFile);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }

            var connectionString = "Data Source=" + databaseFile;
            using (var context = new ManagementServerDatabase(new SQLiteConnection(connectionString)))
            {
                context.InitializeDatabase();
            }

            if (args.Length == 5)
            {
                using (var context = new ManagementServerDatabase(new SQLiteConnection(connectionString)))
                {
                    var user = new ApplicationUser
                    {
                        UserName = args[2],
                        Email = string.Empty,
                        PasswordHash = new ApplicationUserPasswordHasher().HashPassword(null, args[4]),
                        RoleId = context.roles.Single(r => r.RoleName == "Administrator").RoleId,
                        Enabled = true,
                        AlertRangeDays = 30
                    };
                    var result = new ApplicationUserStore(context, NullLogger<ApplicationUserStore>.Instance).CreateAsync(user, CancellationToken.None).Result;
                    if (!result.Succeeded)
                    {
                        Console.Error.WriteLine("User not created: " + string.Join("; ", result.Errors.Select(e => e.Description)));
                        return 1;
                    }
                }
            }

            SQLiteConnection.ClearAllPools();
            Console.WriteLine("Database created: " + databaseFile + (args.Length == 5 ? " (user " + args[2] + " created)" : string.Empty));
            return 0;
        }
    }
}
