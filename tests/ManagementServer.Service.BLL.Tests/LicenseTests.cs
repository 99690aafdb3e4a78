/*
 * Starts the licence-server process on a free port and checks that ValidateBackupClientLicense
 * throws BackupClientLicenseKeyNotFoundException for a key the process does not know. The finally
 * block kills the process whether or not the assertion passes.
 */
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Service.BLL.Services;
using Xunit;

namespace ManagementServer.Service.BLL.Tests
{
    public class LicenseTests
    {
        [Fact]
        public void ValidateBackupClientLicense_RefusesAKeyTheLicenceServerDoesNotKnow()
        {
            var port = TestDatabase.FreePort();
            var prefix = "http://127.0.0.1:" + port + "/LicenseServer/";
            using (var licenseServer = TestDatabase.StartStandIn("LicenseServerStandIn", prefix, port))
            {
                try
                {
                    var licenseService = new LicenseService(prefix, new DateTimeProvider(), new LicenseServerApiClientFactory());

                    Assert.Throws<BackupClientLicenseKeyNotFoundException>(() => licenseService.ValidateBackupClientLicense("UNKNOWN-KEY"));
                }
                finally
                {
                    licenseServer.Kill();
                }
            }
        }
    }
}
