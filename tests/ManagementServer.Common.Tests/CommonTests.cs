/*
 * Checks two shared helpers. EncryptionUtility's output must differ from its input, decrypt back
 * with the default pass phrase, and change when another pass phrase is given. The path check must
 * accept a UNC path and refuse a relative one.
 */
namespace ManagementServer.Common.Tests
{
    using Encryption;
    using Xunit;

    public class CommonTests
    {
        [Fact]
        public void EncryptionUtilityRoundTripsAndHidesTheText()
        {
            var encrypted = EncryptionUtility.Encrypt("s3cret password");

            Assert.NotEqual("s3cret password", encrypted);
            Assert.Equal("s3cret password", EncryptionUtility.Decrypt(encrypted));
            Assert.NotEqual(encrypted, EncryptionUtility.Encrypt("s3cret password", "another pass phrase"));
        }

        [Theory]
        [InlineData(@"\\server\share\folder", true)]
        [InlineData(@"relative\folder", false)]
        public void IsValidWindowsOrNetworkPathAcceptsUncAndDrivePathsOnly(string path, bool expected)
        {
            Assert.Equal(expected, path.IsValidWindowsOrNetworkPath());
        }
    }
}
