/*
 * Exercises ServerAdministratorViewModel's save and unlock commands against a temporary install
 * folder instead of a real installation. The constructor creates Service and ManagementServer.Web
 * subfolders, sets the view model's private path fields to files in them by reflection, and
 * enables both commands. Message boxes are captured by a recording IMessageBoxService. Each fact
 * writes the files its command reads, runs the command, then reads files or database rows back.
 * xUnit builds a new instance per fact, so each fact has its own folder, which Dispose deletes.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using ManagementServer.ServerAdministration;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ServerAdministration.Tests
{
    /// <summary>
    /// Initialize finds the install folder through the Windows service control manager, which does not
    /// exist here; each test sets the paths it would set for an install under a temporary folder and
    /// runs the commands as the window's buttons do.
    /// </summary>
    public class ServerAdministratorViewModelTests : IDisposable
    {
        private readonly string installFolder = Path.Combine(Path.GetTempPath(), "server-administration-" + Guid.NewGuid().ToString("N"));
        private readonly MessageBoxes messageBoxes = new MessageBoxes();
        /// <summary>
        /// Created once per fact with the recording message box service.
        /// </summary>
        private readonly ServerAdministratorViewModel viewModel;

        public ServerAdministratorViewModelTests()
        {
            Directory.CreateDirectory(Path.Combine(installFolder, "Service"));
            Directory.CreateDirectory(Path.Combine(installFolder, "ManagementServer.Web"));
            viewModel = new ServerAdministratorViewModel(messageBoxes);
            // The field names must match the view model's private fields; GetField returns null
            // for an unknown name and the SetValue call then throws.
            SetPath("exeConfigurationFilePath", "Service/ManagementServer.Service.WindowsServiceHost.exe.config");
            SetPath("systemServiceModelServicesConfigurationFilePath", "Service/system.serviceModel.services.config");
            SetPath("internetShortcutHtmlFile", "InternetShortcut.htm");
            SetPath("webApiDocumentationInternetShortcutHtmlFile", "WebApiDocumentationInternetShortcut.htm");
            SetPath("systemServiceModelClientConfigurationFilePath", "ManagementServer.Web/system.serviceModel.client.config");
            SetPath("appsettingsJsonFilePath", "ManagementServer.Web/appsettings.json");
            // Both commands are enabled through their public CanExecute properties; a wrong name
            // again makes GetProperty return null.
            SetFlag("CanExecuteSaveChangesCommand");
            SetFlag("CanExecuteUnlockAccountCommand");
        }

        public void Dispose()
        {
            Directory.Delete(installFolder, true);
        }

        [Fact]
        public void SaveChangesWritesTheNewHostAndPortToTheServicesTheWebServerAndTheShortcuts()
        {
            Write("Service/system.serviceModel.services.config",
                "<services>" + Service("ManagementServer.Service.Library.AgentService.AgentService", "") +
                Service("ManagementServer.Service.Library.AgentService.AgentStreamService", "") +
                Service("ManagementServer.Service.Library.ManagementService", "<add baseAddress=\"http://localhost/ManagementService\" />") +
                Service("ManagementServer.Service.Library.ReliableManagementService", "") + "</services>");
            // The shortcut's refresh URL is what SaveChanges must rewrite to the new host.
            Write("InternetShortcut.htm", "<html><head><meta HTTP-EQUIV=\"REFRESH\" CONTENT=\"1; URL=http://localhost/ManagementServer.Web/\" /></head></html>");
            Write("ManagementServer.Web/system.serviceModel.client.config",
                "<client><endpoint name=\"ManagementService\" address=\"net.tcp://localhost:4502/ReliableManagementService\" binding=\"netTcpBinding\" /></client>");
            Write("ManagementServer.Web/appsettings.json", "{ \"ManagementServiceClient\": { \"EndpointAddressUri\": \"net.tcp://localhost:4502/ReliableManagementService\" } }");

            viewModel.ManagementServerHost = "127.0.0.1";
            viewModel.ManagementServerPort = "8733";
            viewModel.SaveChangesCommand.Execute(null);

            var services = new XmlDocument();
            services.Load(Path.Combine(installFolder, "Service/system.serviceModel.services.config"));
            var baseAddresses = services.SelectNodes("/services/service/host/baseAddresses/add/@baseAddress").Cast<XmlNode>().Select(a => a.Value);
            // Document order: the net.tcp addresses of AgentService, AgentStreamService and
            // ManagementService, then ManagementService's http one, then
            // ReliableManagementService's. Every net.tcp address gets the new host and port, while
            // the http one only gets the new host.
            Assert.Equal(new[] { "net.tcp://127.0.0.1:8733/", "net.tcp://127.0.0.1:8733/", "net.tcp://127.0.0.1:8733/", "http://127.0.0.1/ManagementService", "net.tcp://127.0.0.1:8733/" }, baseAddresses);
            Assert.Contains("URL=http://127.0.0.1/ManagementServer.Web/", Read("InternetShortcut.htm"));
            Assert.Contains("address=\"net.tcp://127.0.0.1:8733/ReliableManagementService\"", Read("ManagementServer.Web/system.serviceModel.client.config"));
            // The same endpoint is checked in the JSON settings, reached through the
            // ManagementServiceClient.EndpointAddressUri path.
            Assert.Equal("net.tcp://127.0.0.1:8733/ReliableManagementService",
                (string)JObject.Parse(Read("ManagementServer.Web/appsettings.json")).SelectToken("ManagementServiceClient.EndpointAddressUri"));
        }

        [Fact]
        public void SaveChangesWithAnInvalidPortWritesNothing()
        {
            // The file content is compared byte for byte afterwards to prove nothing was written.
            Write("Service/system.serviceModel.services.config", "<services />");
            viewModel.ManagementServerHost = "127.0.0.1";
            viewModel.ManagementServerPort = "port";

            viewModel.SaveChangesCommand.Execute(null);

            // Trim lets the check ignore surrounding whitespace such as a trailing newline in the
            // message.
            Assert.Equal("Management Server Port must be between 0 - 2147483647", messageBoxes.Shown.Single().Trim());
            // The port box is expected to receive focus after the failed validation.
            Assert.True(viewModel.IsManagementServerPortFocused);
            Assert.Equal("<services />", Read("Service/system.serviceModel.services.config"));
        }

        [Fact]
        public void UnlockAccountUnlocksTheUserInTheServiceDatabaseAndReportsAnUnknownUser()
        {
            // The schema is built from the sqlite.*.table.sql scripts in the test output folder.
            // Then admin is inserted locked out with five failed attempts.
            var databaseFile = Path.Combine(installFolder, "ManagementServer.sqlite");
            using (var connection = new SQLiteConnection("Data Source=" + databaseFile))
            {
                connection.Open();
                foreach (var script in Directory.GetFiles(AppContext.BaseDirectory, "sqlite.*.table.sql"))
                {
                    Execute(connection, File.ReadAllText(script));
                }
                Execute(connection, "INSERT INTO roles (RoleName, Description) VALUES ('Administrator', '')");
                Execute(connection, "INSERT INTO users (UserName, UserPassword, RoleId, Enabled, ApiKey, IsLockedOut, FailedPasswordAttemptCount) " +
                                    "VALUES ('admin', 'x', 1, 1, '" + Guid.NewGuid() + "', 1, 5)");
            }
            // Writes the service config whose ManagementServerDatabase connection string names the
            // database just built.
            Write("Service/ManagementServer.Service.WindowsServiceHost.exe.config",
                "<configuration><connectionStrings><add name=\"ManagementServerDatabase\" connectionString=\"Data Source=" + databaseFile +
                "\" providerName=\"System.Data.SQLite\" /></connectionStrings></configuration>");

            // AccountUserName is not set before this first run, yet the first message expects
            // admin to be unlocked.
            viewModel.UnlockAccountCommand.Execute(null);
            viewModel.AccountUserName = "nobody";
            // The second run asks for a user that does not exist.
            viewModel.UnlockAccountCommand.Execute(null);

            Assert.Equal("Success: Successfully unlocked admin.", messageBoxes.Shown[0]);
            // The two-argument Show form yields "caption: text", here a validation caption with
            // the localized text and a newline.
            Assert.Equal("Validation Errors: " + ManagementServer.Database.Model.Localization.LocalizedText.UserDoesNotExist + Environment.NewLine, messageBoxes.Shown[1]);
            using (var connection = new SQLiteConnection("Data Source=" + databaseFile))
            {
                connection.Open();
                using (var command = new SQLiteCommand("SELECT IsLockedOut, FailedPasswordAttemptCount FROM users WHERE UserName = 'admin'", connection))
                using (var reader = command.ExecuteReader())
                {
                    reader.Read();
                    // Both the lockout flag and the failed-attempt counter must be reset.
                    Assert.False(reader.GetBoolean(0));
                    Assert.Equal(0, reader.GetInt32(1));
                }
            }
        }

        /// <summary>
        /// Builds one service element with the shared net.tcp base address, followed by any extra
        /// address markup passed in.
        /// </summary>
        private static string Service(string name, string httpBaseAddress)
        {
            return "<service name=\"" + name + "\"><host><baseAddresses><add baseAddress=\"net.tcp://localhost:4502/\" />" + httpBaseAddress + "</baseAddresses></host></service>";
        }

        private static void Execute(SQLiteConnection connection, string sql)
        {
            using (var command = new SQLiteCommand(sql, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        private void SetPath(string field, string relativePath)
        {
            // Path.Combine accepts the forward slashes in the relative paths.
            typeof(ServerAdministratorViewModel).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(viewModel, Path.Combine(installFolder, relativePath));
        }

        private void SetFlag(string property)
        {
            typeof(ServerAdministratorViewModel).GetProperty(property).SetValue(viewModel, true);
        }

        private void Write(string relativePath, string text)
        {
            File.WriteAllText(Path.Combine(installFolder, relativePath), text);
        }

        private string Read(string relativePath)
        {
            return File.ReadAllText(Path.Combine(installFolder, relativePath));
        }

        private class MessageBoxes : IMessageBoxService
        {
            /// <summary>
            /// Records every shown message in order so facts can index them.
            /// </summary>
            public List<string> Shown { get; } = new List<string>();

            public void Show(string text) => Shown.Add(text);

            /// <summary>
            /// Caption and text are joined into one string so a single comparison checks both.
            /// </summary>
            public void Show(string caption, string text) => Shown.Add(caption + ": " + text);
        }
    }
}
