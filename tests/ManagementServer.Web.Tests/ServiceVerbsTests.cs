/*
 * Runs Program.Main with the install verb and then the uninstall verb against a temporary
 * service-control directory named by an environment variable. It checks that install leaves
 * exactly one service file, naming the web server and its executable, and that uninstall leaves
 * the directory empty. The finally block clears the variable and deletes the directory even when
 * an assertion fails.
 */
using System;
using System.IO;
using Xunit;

namespace ManagementServer.Web.Tests
{
    /// <summary>Program.Main's install and uninstall verbs, through WindowsServiceManager to the service control manager (the AdvApi32 stand-in keeps its services in a folder).</summary>
    public class ServiceVerbsTests
    {
        [Fact]
        public void InstallRegistersTheServiceAndUninstallRemovesIt()
        {
            // A new GUID for each run means the directory starts empty, so Assert.Single counts
            // only what install wrote.
            var scm = Path.Combine(Path.GetTempPath(), "web-tests-scm-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("ADVAPI32_SCM_DIRECTORY", scm);
            try
            {
                Assert.Equal(0, Program.Main(new[] { "install", "--startMode", "Automatic" }));
                var services = Directory.GetFiles(scm);
                Assert.Single(services);
                var service = File.ReadAllText(services[0]);
                Assert.Contains("Management Web Server", service);
                Assert.Contains("ManagementServer.Web.exe", service);

                Assert.Equal(0, Program.Main(new[] { "uninstall" }));
                Assert.Empty(Directory.GetFiles(scm));
            }
            finally
            {
                Environment.SetEnvironmentVariable("ADVAPI32_SCM_DIRECTORY", null);
                if (Directory.Exists(scm))
                {
                    Directory.Delete(scm, true);
                }
            }
        }
    }
}
