namespace ManagementServer.LicenseServerClient.LicenseServer.Web.Models
{
    /// <summary>
    /// The product a licence is for (the three kinds of LicenseServer's LicenseInformation).
    /// </summary>
    public enum LicenseProductType
    {
        BackupClient,
        BackupServer,
        ManagementServer
    }
}
