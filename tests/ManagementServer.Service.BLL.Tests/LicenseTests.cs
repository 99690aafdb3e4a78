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
            var prefix = "http://127.0.0.1:" + TestDatabase.FreePort() + "/LicenseServer/";
            using (var licenseServer = LicenseServerStandIn.LicenseServerStandIn.Start(prefix))
            {
                var licenseService = new LicenseService(prefix, new DateTimeProvider(), new LicenseServerApiClientFactory());

                Assert.Throws<BackupClientLicenseKeyNotFoundException>(() => licenseService.ValidateBackupClientLicense("UNKNOWN-KEY"));
            }
        }
    }
}
