/*
 * Tests how license activation fails, with a license server running on a local HTTP listener at a
 * free port. Each test instance points the static LicenseActivationFile at a new temporary path
 * and subscribes to the static ActivateCompleted event, and Dispose unsubscribes and closes the
 * listener. The shared check confirms that after a refusal nothing is enabled, no event was raised
 * and no activation file was written.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using LicenseServer.Client;
using LicenseServer.Common.Exceptions;
using Xunit;

namespace LicenseServer.Tests
{
    public class LicenseActivationTests : IDisposable
    {
        private readonly string baseUri;
        private readonly HttpListener licenceServer;
        private ManagementServerLicenseActivation completed;

        public LicenseActivationTests()
        {
            // A unique file per test instance, so one test's stored activation cannot leak into
            // another.
            ManagementServerLicenseActivation.LicenseActivationFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            baseUri = "http://127.0.0.1:" + FreePort() + "/LicenseServer";
            licenceServer = LicenseServerStandIn.LicenseServerStandIn.Start(baseUri + "/");
            // The event is static; leaving a handler attached would keep this instance alive and
            // let it record activations from other tests.
            ManagementServerLicenseActivation.ActivateCompleted += OnActivateCompleted;
        }

        public void Dispose()
        {
            ManagementServerLicenseActivation.ActivateCompleted -= OnActivateCompleted;
            licenceServer.Close();
        }

        [Fact]
        public void ActivationRefusedByTheLicenceServerLeavesTheLicenceNotEnabled()
        {
            var activation = new ManagementServerLicenseActivation(false, "ABCDE-FGHIJ-KLMNO-PQRST", null);

            // The license server refuses this key, so activation throws
            // InvalidLicenseKeyException.
            Assert.Throws<InvalidLicenseKeyException>(() => activation.Activate(baseUri));

            AssertNotActivated(activation);
        }

        [Fact]
        public void OfflineActivationKeyThatDoesNotDecryptIsRefused()
        {
            var activation = new ManagementServerLicenseActivation(true, "ABCDE-FGHIJ-KLMNO-PQRST", Convert.ToBase64String(new byte[48]));

            // The activation key given here does not decrypt, so Activate refuses it with
            // InvalidActivationKeyException.
            Assert.Throws<InvalidActivationKeyException>(() => activation.Activate(baseUri));

            AssertNotActivated(activation);
        }

        [Fact]
        public void UnreachableLicenceServerIsACommunicationFailure()
        {
            var activation = new ManagementServerLicenseActivation(false, null, null);

            // A newly freed port with nothing listening on it, so the request cannot connect.
            Assert.Throws<CommunicationFailedException>(() => activation.Activate("http://127.0.0.1:" + FreePort() + "/LicenseServer"));

            AssertNotActivated(activation);
        }

        [Fact]
        public void StoredActivationThatDoesNotDecryptIsNotEnabled()
        {
            File.WriteAllText(ManagementServerLicenseActivation.LicenseActivationFile,
                "<ManagementServerLicenseActivation><LicenseKey>ABCDE</LicenseKey><Enabled>true</Enabled><ActivationKey>" +
                Convert.ToBase64String(new byte[48]) + "</ActivationKey></ManagementServerLicenseActivation>");

            // With false, a stored activation that does not decrypt is reported as not enabled.
            // With true, the same file makes the call throw.
            Assert.False(ManagementServerLicenseActivation.GetValidatedLicense(false).Enabled);
            Assert.Throws<InvalidActivationKeyException>(() => ManagementServerLicenseActivation.GetValidatedLicense(true));
            File.Delete(ManagementServerLicenseActivation.LicenseActivationFile);
        }

        private void AssertNotActivated(ManagementServerLicenseActivation activation)
        {
            Assert.False(activation.Enabled);
            // Stays null because ActivateCompleted must not be raised for a failed activation.
            Assert.Null(completed);
            Assert.False(File.Exists(ManagementServerLicenseActivation.LicenseActivationFile));
            Assert.False(ManagementServerLicenseActivation.GetValidatedLicense(false).Enabled);
        }

        private void OnActivateCompleted(ManagementServerLicenseActivation license)
        {
            completed = license;
        }

        /// <summary>
        /// Binds to port 0 so the system assigns a free port, reads that port and releases it at
        /// once.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
