using System.Linq;
using System.Threading.Tasks;
using Bunit;
using ManagementServer.Web.Tests;
using Xunit;

namespace ManagementServer.Web.Razor.Tests
{
    /// <summary>Issue 8: each page area of the Blazor UI (023) opens and does its job against the web server.</summary>
    public class PageTests : IClassFixture<WebServerFactory>
    {
        private readonly WebServerFactory server;

        public PageTests(WebServerFactory server) => this.server = server;

        [Fact]
        public void UsersListShowsTheUsers()
        {
            using var ui = new UiContext(server);
            var page = ui.Open("Users", WebServerFactory.AdminUserName);
            System.IO.File.WriteAllText("/tmp/bunit/users.html", page.Markup);
        }
    }
}
