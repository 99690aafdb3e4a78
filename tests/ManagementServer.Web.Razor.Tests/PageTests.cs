/*
 * Drives the Blazor UI in bUnit against the shared in-memory web server. Most tests open a page by
 * its address through UiContext, change or click elements by id, then poll the server's database
 * through WithDatabase until the record appears. The class fixture gives every test here one
 * server and one database, so records one test makes stay for later ones, and the checks look
 * records up by their own names. Two tests render the BackupSettings and BackupSchedule components
 * directly, with the cascading values the app would supply, and read the bound model objects back.
 */
using System;
using System.Linq;
using System.Net;
using Bunit;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using ManagementServer.Web.Common.Models.Agents.Devices.Cloud;
using ManagementServer.Web.Common.Models.Agents.Devices.Local;
using ManagementServer.Web.Common.Models.Jobs.Settings;
using ManagementServer.Web.Tests;
using Xunit;

namespace ManagementServer.Web.Razor.Tests
{
    /// <summary>The Blazor UI's (023) page areas, each opened by its address and driven against the web server.</summary>
    public class PageTests : IClassFixture<WebServerFactory>
    {
        /// <summary>
        /// The one fixture instance xUnit shares across this class's tests; each test builds its
        /// own UiContext, and so its own service scope, on it.
        /// </summary>
        private readonly WebServerFactory server;

        public PageTests(WebServerFactory server) => this.server = server;

        [Fact]
        public void UserIsCreatedThroughTheFormAndListed()
        {
            // With no name given, UiContext signs in as the administrator; the using disposes both
            // the bUnit context and its service scope when the test ends.
            using var ui = new UiContext(server);
            var page = ui.Open("Users/Create", "Backup Operator"); // the roles are loaded (the default one is the new user's)
            // Change raises the input's change event, so the page's bound model gets the value as
            // if it had been typed.
            page.Find("#UserName").Change("dave");
            page.Find("#Password").Change("Dave-Pass1");
            page.Find("#ConfirmPassword").Change("Dave-Pass1");
            page.Find("#EmailAddress").Change("dave@example.com");
            page.Find("#AddUser").Click();
            // Saving goes through the page's API client to the server, so the test polls the
            // database for up to 20 seconds rather than reading the page; "saved" only names the
            // wait in the failure message.
            UiContext.WaitFor(page, () => server.WithDatabase(database => database.users.Any(x => x.UserName == "dave")), "saved");

            // A fresh context renders the list from scratch, so the new user's row has to come
            // back from the server and not from the form's state.
            using var list = new UiContext(server);
            list.Open("Users", "dave@example.com");
        }

        [Fact]
        public void UserIsCreatedByARoleThatCannotViewStorageServers()
        {
            // The setup goes through the REST API and blocks on each call with Result: a role with
            // user and role rights only, then a user in that role.
            var api = server.CreateApiClientAsync().Result;
            Assert.Equal(HttpStatusCode.Created, api.PostAsync("api/Roles", TestHelpers.Json("{\"RoleName\":\"UserAdmins\",\"Description\":\"users only\",\"ViewUsers\":true,\"EditUsers\":true,\"ViewRoles\":true,\"EditRoles\":true}")).Result.StatusCode);
            // The user's JSON needs the numeric RoleId, which only the database can give after the
            // role is created.
            var roleId = server.WithDatabase(database => database.roles.Single(x => x.RoleName == "UserAdmins").RoleId);
            Assert.Equal(HttpStatusCode.Created, api.PostAsync("api/Users", TestHelpers.Json($"{{\"UserName\":\"ursula\",\"Password\":\"Ursula-Pass1\",\"EmailAddress\":\"ursula@example.com\",\"RoleId\":{roleId}}}")).Result.StatusCode);

            // Signs in as the user just created, so the page's authorization and its API calls run
            // under a role without storage-server rights.
            using var ui = new UiContext(server, "ursula", "Ursula-Pass1");
            var page = ui.Open("Users/Create", "UserAdmins");
            page.Find("#UserName").Change("erin");
            page.Find("#Password").Change("Erin-Pass1");
            page.Find("#ConfirmPassword").Change("Erin-Pass1");
            page.Find("#EmailAddress").Change("erin@example.com");
            // Here the test waits for the Add user button to lose its disabled attribute before
            // clicking it.
            UiContext.WaitFor(page, () => !page.Find("#AddUser").HasAttribute("disabled"), "Add user enabled");
            page.Find("#AddUser").Click();
            UiContext.WaitFor(page, () => server.WithDatabase(database => database.users.Any(x => x.UserName == "erin")), "saved");
        }

        [Fact]
        public void MissingAmazonS3CompatibleCloudStorageAccountOrServerShowsNotFound()
        {
            // Both pages get id 999, which no test here creates, and each gets its own context.
            foreach (var path in new[] { "AmazonS3CompatibleCloudStorageAccount/999", "AmazonS3CompatibleStorageServer/999" })
            {
                using var ui = new UiContext(server);
                ui.Open(path, "could not be found");
                // The page under the message must render without the record it could not load.
                Assert.False(ui.Renderer.UnhandledException.Wait(TimeSpan.FromSeconds(2)), path);
            }
        }

        [Fact]
        public void RoleIsCreatedThroughTheForm()
        {
            using var ui = new UiContext(server);
            var page = ui.Open("Roles/Create", "Create new role");
            page.Find("#RoleName").Change("Auditors");
            page.Find("#Description").Change("read only");
            // Change(true) ticks the checkbox; the database check below requires ViewUsers to be
            // saved as true.
            page.Find("#ViewUsers").Change(true);
            // This form is submitted directly instead of through a button id.
            page.Find("form").Submit();
            UiContext.WaitFor(page, () => server.WithDatabase(database => database.roles.Any(x => x.RoleName == "Auditors" && x.ViewUsers)), "saved");
        }

        [Fact]
        public void EmptyRequiredFieldShowsTheValidationMessage()
        {
            using var ui = new UiContext(server);
            var page = ui.Open("Roles/Create", "Create new role");
            // Submitting the untouched form has to show the validator's message for the empty
            // name.
            page.Find("form").Submit();
            UiContext.WaitFor(page, "must not be empty");
            // Nothing with an empty role name may reach the database either.
            Assert.False(server.WithDatabase(database => database.roles.Any(x => x.RoleName == "")));
        }

        [Fact]
        public void GroupIsCreatedThroughTheForm()
        {
            using var ui = new UiContext(server);
            var page = ui.Open("Groups/CreateGroup", "Create new group");
            page.Find("#GroupName").Change("Laptops");
            page.Find("#Description").Change("field staff");
            // The record is looked up by its name below, so reruns on the shared database still
            // find it.
            page.Find("#AddGroup").Click();
            UiContext.WaitFor(page, () => server.WithDatabase(database => database.groups.Any(x => x.GroupName == "Laptops")), "saved");
        }

        [Fact]
        public void AgentsAndGroupsTreeShowsTheAgentInItsGroup()
        {
            // AddAgent writes the agent straight into the database.
            server.AddAgent("laptop-7");
            using var ui = new UiContext(server);
            // The expand caret's icon class in the markup marks that the tree has loaded a group
            // it can open.
            var page = ui.Open("AgentsAndGroups", "k-i-caret-alt-right");
            // The click runs through InvokeAsync so it executes on the renderer's dispatcher, and
            // Wait blocks until the handler has run; the agent's name must then appear.
            page.InvokeAsync(() => page.Find(".k-i-caret-alt-right").Click()).Wait();
            UiContext.WaitFor(page, "laptop-7");
        }

        [Fact]
        public void GroupDroppedOnItsOwnSubgroupStaysWhereItIsAndTheRefusalIsShown()
        {
            // Builds two levels under the default group 1: a parent, whose id is read after
            // SaveChanges assigns it, and a child under that parent.
            var parentId = server.WithDatabase(database => { var g = database.groups.Add(new ManagementServer.Database.Model.group { GroupName = "Depots", ParentGroupId = 1 }); database.SaveChanges(); return g.GroupId; });
            server.WithDatabase(database => { database.groups.Add(new ManagementServer.Database.Model.group { GroupName = "North depot", ParentGroupId = parentId }); return database.SaveChanges(); });
            using var ui = new UiContext(server);
            var page = ui.Open("AgentsAndGroups", "k-i-caret-alt-right");
            // Each click opens the first caret still in the markup, so the loop keeps clicking
            // until the child's row is rendered.
            while (!page.Markup.Contains("North depot"))
            {
                page.InvokeAsync(() => page.Find(".k-i-caret-alt-right").Click()).Wait();
            }

            // The server refuses to put a group under its own subgroup; twice, as the item still has its own parent.
            for (int i = 0; i < 2; i++)
            {
                // Contains is case-sensitive, so "Depots" picks the parent's row and not the
                // child's "North depot".
                page.InvokeAsync(() => page.FindAll("tr").First(x => x.TextContent.Contains("Depots")).DragStart()).Wait();
                // The parent is dropped onto its own child, which the server must refuse.
                page.InvokeAsync(() => page.FindAll("tr").First(x => x.TextContent.Contains("North depot")).DropAsync()).Wait();
                UiContext.WaitFor(page, "Failed to move the agent or group.");
            }
            // The refusal has to come from the server, not from the page's same-target message.
            Assert.DoesNotContain("Drop target is the same.", page.Markup);
            // The parent still hangs under the default group 1.
            Assert.Equal(1, server.WithDatabase(database => database.groups.Find(parentId).ParentGroupId));
        }

        [Fact]
        public void BackupSettingsGetTheirOwnValuesBackWhenTheDestinationLeavesACloudDevice()
        {
            // As the job's details page tells the settings window of each new destination (that page needs a connected agent).
            using var ui = new UiContext(server);
            // Values chosen for a local destination: compression off, log printing on and a filter
            // with an include pattern.
            var settings = new BackupSettings { Compression = false, PrintLog = true, RunAs = new RunAsLoggedInUser(), Filters = new ManagementServer.Web.Common.Models.Jobs.Settings.Filters { IncludeFiles = "*.doc" }, Email = new NoEmailNotifications(), Retention = new InfiniteRetention() };
            var window = RenderBackupSettings(ui, settings, typeof(LocalDevice));
            // Moving to a cloud device makes the window overwrite the values: compression turns on
            // and log printing off.
            window.InvokeAsync(() => window.Instance.OnDestinationDeviceTypeChanged(typeof(CloudDevice))).Wait();
            Assert.True(settings.Compression);
            Assert.False(settings.PrintLog);
            // Moving back to local returns the earlier values: compression false, print log true.
            window.InvokeAsync(() => window.Instance.OnDestinationDeviceTypeChanged(typeof(LocalDevice))).Wait();
            Assert.False(settings.Compression);
            Assert.True(settings.PrintLog);
            // An S3-compatible destination replaces the filters with NoFilters.
            window.InvokeAsync(() => window.Instance.OnDestinationDeviceTypeChanged(typeof(AmazonS3CompatibleDevice))).Wait();
            Assert.IsType<NoFilters>(settings.Filters);
            window.InvokeAsync(() => window.Instance.OnDestinationDeviceTypeChanged(typeof(LocalDevice))).Wait();
            // Back on local, a Filters with the include pattern "*.doc" comes back.
            Assert.Equal("*.doc", Assert.IsType<ManagementServer.Web.Common.Models.Jobs.Settings.Filters>(settings.Filters).IncludeFiles);
        }

        [Fact]
        public void BackupSettingsRetentionKeepsItsPeriodWhenItsUnitChanges()
        {
            using var ui = new UiContext(server);
            // A seven-day retention is the value whose period should survive the change of unit.
            var settings = new BackupSettings { RunAs = new RunAsLoggedInUser(), Filters = new NoFilters(), Email = new NoEmailNotifications(), Retention = new RetentionWithDays { Period = 7 } };
            var window = RenderBackupSettings(ui, settings, typeof(AmazonS3CompatibleDevice));
            // The retention controls sit behind a tab, so its list item is clicked first.
            window.FindAll("li").Single(x => x.TextContent == "Retention").Click();
            // The select is changed with the enum's integer as a string, as the browser posts an
            // option value.
            window.Find("#retentionPeriodType").Change(((int)RetentionTypes.RetentionWithMonths).ToString());
            // The retention becomes a months one with the same number: 7 days turns into 7 months,
            // not into a converted period.
            Assert.Equal(7, Assert.IsType<RetentionWithMonths>(settings.Retention).Period);
        }

        /// <summary>The settings window open on a job's settings, with what the app cascades to it.</summary>
        private static IRenderedComponent<Components.BackupSettings> RenderBackupSettings(UiContext ui, BackupSettings settings, Type destinationDeviceType)
        {
            // Context and EditContext are given the same settings object, so the tests read the
            // component's changes straight off the object they passed in.
            return ui.Render<Components.BackupSettings>(parameters => parameters
                .AddCascadingValue(TimeZoneInfo.Utc)
                .AddCascadingValue(System.Globalization.CultureInfo.GetCultureInfo("en-US"))
                .AddCascadingValue(new ManagementServer.Web.Common.Models.Agent())
                .Add(x => x.DestinationDeviceType, destinationDeviceType)
                .Add(x => x.Context, settings)
                .Add(x => x.EditContext, new Microsoft.AspNetCore.Components.Forms.EditContext(settings))
                .Add(x => x.Editable, true)
                .Add(x => x.Visible, true));
        }

        [Fact]
        public void UsedSpaceSettingIsSaved()
        {
            using var ui = new UiContext(server);
            // Waits for the checkbox's id attribute in the raw markup, which shows the settings
            // have loaded.
            var page = ui.Open("Settings/UsedSpace", "id=\"PeriodicallyRecalculateUsedSpace\"");
            page.Find("#PeriodicallyRecalculateUsedSpace").Change(true);
            page.Find("#Save").Click();
            // The setting is stored as a ticks string: 12 hours is 12 × 3600 × 10,000,000 =
            // 432,000,000,000 ticks.
            UiContext.WaitFor(page, () => server.WithDatabase(database => database.application_settings.Single(x => x.SettingName == "PeriodicallyRecalculateUsedSpaceIntervalInTicks").SettingValue) == TimeSpan.FromHours(12).Ticks.ToString(), "saved");
        }

        [Fact]
        public void JobScheduleWindowShowsTheFieldsOfADailySchedule()
        {
            // As a job's details page opens it (that page needs a connected agent): the schedule, its edit context and the
            // user's time zone and culture that the app cascades.
            using var ui = new UiContext(server);
            var schedule = new ManagementServer.Web.Common.Models.Jobs.Schedules.DailySchedule();
            // The component is rendered on its own with UTC, en-US, a new daily schedule and an
            // EditContext over it.
            var window = ui.Render<Components.BackupSchedule>(parameters => parameters
                .AddCascadingValue(TimeZoneInfo.Utc)
                .AddCascadingValue(System.Globalization.CultureInfo.GetCultureInfo("en-US"))
                .Add(x => x.Context, schedule)
                .Add(x => x.EditContext, new Microsoft.AspNetCore.Components.Forms.EditContext(schedule))
                .Add(x => x.Editable, true)
                .Add(x => x.Visible, true));
            // WaitForState is called directly because UiContext.WaitFor takes only the App
            // component.
            window.WaitForState(() => window.Markup.Contains("Start time") && window.Markup.Contains("Repeat on"), TimeSpan.FromSeconds(20));
        }

        [Fact]
        public void InstallersListShowsAnUploadedInstaller()
        {
            // As the upload endpoint stores it (the upload itself is the browser's, and only the user named admin may make it).
            server.WithDatabase(database =>
            {
                // The installer row is written straight into the database, so the list page only
                // has to read it.
                database.BackupClientSetupInstallers.Add(new ManagementServer.Database.Model.BackupClientSetupInstaller { Name = "BackupClientSetup.exe", ExecutableBinaryContent = new byte[] { 0x4D, 0x5A } });
                return database.SaveChanges();
            });
            using var ui = new UiContext(server);
            ui.Open("BackupClientSetupInstallers", "BackupClientSetup.exe");
        }
    }
}
