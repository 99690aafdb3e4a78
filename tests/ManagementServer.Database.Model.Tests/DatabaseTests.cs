/*
 * Tests the database model against a real SQLite file. xUnit makes a new instance of the class for
 * each test, so each test gets its own temporary directory. The constructor builds and seeds a
 * database there through InitializeDatabase, and Dispose removes the directory afterwards. Every
 * context comes from NewContext on the same connection string, so one context can see or miss what
 * another wrote. The tests cover the seeded schema and defaults, the identity user store with its
 * hasher and lookup normalizer, and whether cached query results survive writes.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading;
using ManagementServer.Database.Model;
using ManagementServer.EFProviders.Security;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Xunit;

namespace ManagementServer.Database.Model.Tests
{
    public class DatabaseTests : IDisposable
    {
        /// <summary>
        /// The "N" format GUID gives each test instance its own directory, so no two tests ever
        /// share a database file.
        /// </summary>
        private readonly string directory = Path.Combine(Path.GetTempPath(), "db-tests-" + Guid.NewGuid().ToString("N"));
        private readonly string connectionString;

        public DatabaseTests()
        {
            // SQLite can only create the database file inside a directory that already exists. The
            // throwaway context is disposed as soon as the schema and seed data are written.
            Directory.CreateDirectory(directory);
            connectionString = "Data Source=" + Path.Combine(directory, "ManagementServer.db");
            using (var context = NewContext())
            {
                context.InitializeDatabase();
            }
        }

        public void Dispose()
        {
            // Pooled connections can keep the database file open. The pools are cleared before the
            // recursive delete so that no open file handle makes the delete fail.
            SQLiteConnection.ClearAllPools();
            Directory.Delete(directory, true);
        }

        private ManagementServerDatabase NewContext()
        {
            // Each call wraps a new SQLiteConnection, so contexts share the file but not a
            // connection or their tracked entities.
            return new ManagementServerDatabase(new SQLiteConnection(connectionString));
        }

        [Fact]
        public void InitializeDatabaseCreatesEveryTableAndSeedsTheDefaults()
        {
            var scriptFolder = Path.GetDirectoryName(typeof(ManagementServerDatabase).Assembly.Location);
            // Expected table names come from the SQL scripts deployed beside the model assembly.
            // The second dot-separated part of a file name becomes the table name, so
            // sqlite.roles.table.sql gives "roles".
            var expectedTables = Directory.GetFiles(scriptFolder, "sqlite.*.table.sql").Select(f => Path.GetFileName(f).Split('.')[1]).ToList();

            using (var context = NewContext())
            {
                var tables = context.Database.SqlQuery<string>("SELECT name FROM sqlite_master WHERE type = 'table'").ToList();
                // Pinning the script count at 66 fails the test if a script is added or lost
                // without the test changing. Except then only has to show that no scripted table
                // is missing from sqlite_master; extra tables are allowed.
                Assert.Equal(66, expectedTables.Count);
                Assert.Empty(expectedTables.Except(tables));
                // The schema comes from the scripts, so Entity Framework's migration history table
                // must not have been created.
                Assert.DoesNotContain("__MigrationHistory", tables);

                Assert.Equal(new[] { "Administrator", "Backup Auditor", "Backup Operator", "Backup Support", "User" }, context.roles.Select(r => r.RoleName).OrderBy(n => n).ToArray());
                Assert.Equal("User", context.roles.Single(r => r.Default).RoleName);

                // Single also asserts that the seed holds exactly one user.
                var admin = context.users.Include(u => u.role).Include(u => u.groups).Single();
                Assert.Equal("admin", admin.UserName);
                Assert.Equal("Administrator", admin.role.RoleName);
                Assert.Equal("Pending", admin.groups.Single().GroupName);
                // The seeded admin password must match this exact stored value, so any change to
                // the seed or to how it is stored fails here.
                Assert.Equal("LDZdr/5RvbTUf51Y7GWjd8Al48c0/ztmZ6Pi2q5SWexBYH5I1TLjUBQCls5C34dXxB3lWuXba2M7TUoDQIo0+n==", admin.UserPassword);

                var settings = context.application_settings.ToDictionary(s => s.SettingName, s => s.SettingValue);
                // The "Default Group" setting holds, as text, the id of the one seeded group.
                // Single fails if more than one group was seeded.
                Assert.Equal(context.groups.Single().GroupId.ToString(), settings["Default Group"]);
                // Except leaves any default setting name that was not seeded, so every default
                // must exist, while extra settings are tolerated.
                Assert.Empty(ApplicationSettingNames.GetAllDefaultSettingNames().Except(settings.Keys));

                // Exact row counts for each lookup table catch seed rows that are added or lost.
                Assert.Equal(5, context.job_status.Count());
                Assert.Equal(8, context.job_types.Count());
                Assert.Equal(3, context.job_log_types.Count());
                Assert.Equal(28, context.days_of_the_month.Count());
                Assert.Equal(7, context.days_of_the_week.Count());
                Assert.Equal(4, context.notification_interval_types.Count());
                Assert.Equal(2, context.email_server_types.Count());
                Assert.Equal(9, context.custom_selection.Count());
                // Exactly one version row is expected, and it must equal the initializer's latest
                // schema version as text.
                Assert.Equal(Initializer.LatestDatabaseSchemaVersion.ToString(), context.versions.Single().VersionNumber);
            }
        }

        [Fact]
        public void UserCreatedThroughTheStoreIsFoundByNameAndChecksItsPassword()
        {
            var hasher = new ApplicationUserPasswordHasher();
            using (var context = NewContext())
            using (var store = new ApplicationUserStore(context, NullLogger<ApplicationUserStore>.Instance))
            {
                // Result blocks on the async call. The hash comes from the same hasher the manager
                // later uses to check the password.
                var created = store.CreateAsync(new ApplicationUser { UserName = "operator", Email = "operator@localhost", PasswordHash = hasher.HashPassword(null, "S3cret!"), Enabled = true }, CancellationToken.None).Result;
                Assert.True(created.Succeeded);

                // The manager is assembled by hand with no user or password validators and the
                // upper-invariant lookup normalizer; the null argument is the service provider.
                var manager = new UserManager<ApplicationUser>(store, Options.Create(new IdentityOptions()), hasher, new IUserValidator<ApplicationUser>[0], new IPasswordValidator<ApplicationUser>[0],
                    new UpperInvariantLookupNormalizer(), new IdentityErrorDescriber(), null, NullLogger<UserManager<ApplicationUser>>.Instance);
                // Looking up "Operator" with a capital letter finds the user stored as "operator",
                // because the normalizer upper-cases both names.
                var user = manager.FindByNameAsync("Operator").Result;

                Assert.NotNull(user);
                // The user was created without a role, yet it reads back with "User", the role
                // seeded as the default.
                Assert.Equal("User", context.users.Include(u => u.role).Single(u => u.UserId == user.Id).role.RoleName);
                Assert.True(manager.CheckPasswordAsync(user, "S3cret!").Result);
                // Changing only the case of the first letter makes the check fail, so password
                // comparison is case-sensitive.
                Assert.False(manager.CheckPasswordAsync(user, "s3cret!").Result);
                // For a user whose role is "User", the names the manager reports include the
                // permission name ViewCloudStorageAccounts.
                Assert.Contains("ViewCloudStorageAccounts", manager.GetRolesAsync(user).Result);
            }
        }

        [Fact]
        public void CachedQueryIsInvalidatedByAWrite()
        {
            using (var context = NewContext())
            {
                // The lambda builds and runs the query afresh on each call, so every call passes
                // through whatever caching the context applies.
                Func<List<string>> roleNames = () => context.roles.Select(r => r.RoleName).ToList();
                Assert.Contains("Backup Auditor", roleNames());

                // A write the cache does not see (plain SQL) leaves the cached rows in place ...
                context.Database.ExecuteSqlCommand("DELETE FROM roles WHERE RoleName = 'Backup Auditor'");
                // The row is gone from the table, yet the query still returns it, so this result
                // was served from a cache.
                Assert.Contains("Backup Auditor", roleNames());

                // ... and a write through Entity Framework drops them.
                using (var writer = NewContext())
                {
                    writer.roles.Add(new role { RoleName = "Reader", Description = "Reads" });
                    writer.SaveChanges();
                }

                // After that save the same query returns fresh rows: the new role appears and the
                // role deleted by plain SQL has gone.
                var names = roleNames();
                Assert.Contains("Reader", names);
                Assert.DoesNotContain("Backup Auditor", names);
            }
        }
    }
}
