using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using ManagementServer.Database.Model;
using ManagementServer.EFProviders.Security;

namespace ManagementServer.Web.Tools
{
    /// <summary>
    /// CreateDatabase &lt;database file&gt; [--admin-password &lt;password&gt;]
    /// Creates (or recreates: an existing file is replaced) the database the web server and the
    /// management service share, with the installer's seed data; with --admin-password the
    /// built-in "admin" user gets that password (the seeded hash matches no password).
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 1 && !(args.Length == 3 && args[1] == "--admin-password"))
            {
                Console.Error.WriteLine("usage: CreateDatabase <database file> [--admin-password <password>]");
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

            if (args.Length == 3)
            {
                using (var context = new ManagementServerDatabase(new SQLiteConnection(connectionString)))
                {
                    var admin = context.users.Single(u => u.UserName == "admin");
                    admin.UserPassword = new ApplicationUserPasswordHasher().HashPassword(null, args[2]);
                    admin.LastModified = DateTime.UtcNow;
                    context.SaveChanges();
                }
            }

            SQLiteConnection.ClearAllPools();
            Console.WriteLine("Database created: " + databaseFile + (args.Length == 3 ? " (admin password set)" : string.Empty));
            return 0;
        }
    }
}
