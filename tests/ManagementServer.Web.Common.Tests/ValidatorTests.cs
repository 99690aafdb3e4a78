/*
 * Checks two request validators. The user validator reads name uniqueness from a new SQLite file
 * that holds a single user row. The device validator needs no database and is given a local-device
 * request.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Common.Models.Agents.Devices;
using ManagementServer.Web.Common.Models.Agents.Devices.Local;
using ManagementServer.Web.Common.Models.Users;
using Xunit;

namespace ManagementServer.Web.Common.Tests
{
    public class ValidatorTests
    {
        [Fact]
        public void CreateUserRequestNeedsANameAndAnEmailAddressAndAFreeName()
        {
            // Only the users table is read; it is made from 012's SQLite schema (database creation
            // as a whole runs on net48).
            var path = Path.Combine(Path.GetTempPath(), "webcommon-tests-" + Guid.NewGuid().ToString("N") + ".sqlite");
            using var connection = new SQLiteConnection("Data Source=" + path);
            connection.Open();
            using (var command = connection.CreateCommand())
            {
                // The table script from the output directory and one INSERT run in a single
                // command, so the users table then holds exactly one row, named admin.
                command.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sqlite.users.table.sql")) +
                    "INSERT INTO [users] ([UserName], [UserPassword], [RoleId], [Enabled], [ApiKey]) VALUES ('admin', '', 2, 1, X'00000000000000000000000000000001');";
                command.ExecuteNonQuery();
            }

            using var context = new ManagementServerDatabase(connection);
            // Both repositories share the one context over the open connection, so the validator
            // sees the row inserted above.
            var validator = new CreateUserRequest.CreateUserRequestValidator(new UserRepository(context, null, null), new StorageServerRepository(context, null), false, true);

            var bad = validator.Validate(new CreateUserRequest { UserName = "", EmailAddress = "not an address", RoleId = 1 });
            Assert.Contains(bad.Errors, x => x.PropertyName == nameof(CreateUserRequest.UserName));
            Assert.Contains(bad.Errors, x => x.PropertyName == nameof(CreateUserRequest.EmailAddress));

            var taken = validator.Validate(new CreateUserRequest { UserName = "admin", EmailAddress = "admin@company.example", RoleId = 1 });
            // A taken name in an otherwise valid request yields exactly one error, on UserName, so
            // uniqueness is the only rule that fails.
            Assert.Equal(new[] { nameof(CreateUserRequest.UserName) }, taken.Errors.Select(x => x.PropertyName));

            var good = validator.Validate(new CreateUserRequest { UserName = "operator", Password = "secret1", EmailAddress = "operator@company.example", RoleId = 1 });
            // The joined error list is the assertion message, so a failure shows which rule
            // rejected the request.
            Assert.True(good.IsValid, string.Join("; ", good.Errors));
        }

        [Fact]
        public void CreateDeviceRequestIsCheckedByTheRulesOfItsKind()
        {
            // The validator is built for the base request type but given a
            // CreateLocalDeviceRequest, so the rules for the local kind apply.
            var validator = new CreateDeviceRequest.CreateDeviceRequestValidator();

            var bad = validator.Validate(new CreateLocalDeviceRequest { Name = "Backups", Path = "Backups|<here>" });
            // A path holding '|' and '<' gives exactly one error, on Path; the name passes.
            Assert.Equal(new[] { nameof(CreateLocalDeviceRequest.Path) }, bad.Errors.Select(x => x.PropertyName));

            var shortKey = validator.Validate(new CreateLocalDeviceRequest { Name = "Backups", Path = @"C:\Backups", EncryptionKey = "short" });
            Assert.Equal(new[] { nameof(CreateLocalDeviceRequest.EncryptionKey) }, shortKey.Errors.Select(x => x.PropertyName));

            // A share path passes with EncryptionKey left unset, while the short key above failed.
            Assert.True(validator.Validate(new CreateLocalDeviceRequest { Name = "Backups", Path = @"\\server\share\Backups" }).IsValid);
        }
    }
}
