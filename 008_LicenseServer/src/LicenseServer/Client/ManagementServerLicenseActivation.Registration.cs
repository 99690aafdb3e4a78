/*
 * Sends the licence key, this machine's description and the owner's name, company and email
 * address to the SOAP registration service. A SOAP fault becomes InvalidLicenseKeyException and a
 * transport failure becomes CommunicationFailedException, each with the original exception kept as
 * its inner exception.
 */
using System.Net;
using System.Web.Services.Protocols;
using LicenseServer.Common.Exceptions;
using LicenseServer.Web.Services.LicenseRegistration;

namespace LicenseServer.Client
{
    public partial class ManagementServerLicenseActivation
    {
        /// <summary>
        /// Registers the licence for this node and its owner with the licence server's SOAP
        /// LicenseRegistration service at baseUri. A refusal throws.
        /// </summary>
        public void Register(string baseUri, string name, string companyName, string emailAddress)
        {
            // Trimming trailing slashes first means a base URI with or without a final '/' gets
            // exactly one slash before LicenseRegistration.asmx.
            var licenseRegistration = new LicenseRegistration { Url = baseUri.TrimEnd('/') + "/LicenseRegistration.asmx" };
            var licenseInformation = new ManagementServerLicenseInformation { LicenseKey = LicenseKey, Product = new Product() };
            try
            {
                licenseRegistration.RegisterManagementServerLicense(licenseInformation, MachineFingerPrint.GetMachine(), name, companyName, emailAddress);
            }
            catch (SoapException ex)
            {
                // A SOAP fault means the service answered and refused the registration.
                throw new InvalidLicenseKeyException(ex.Message, ex);
            }
            catch (WebException ex)
            {
                throw new CommunicationFailedException(ex.Message, ex);
            }
        }
    }
}
