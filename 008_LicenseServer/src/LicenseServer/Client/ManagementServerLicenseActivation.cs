using System;
using System.IO;
using System.Net.Http;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using CustomXmlSerializer;
using LicenseServer.Common;
using LicenseServer.Common.Decryption;
using LicenseServer.Common.Exceptions;
using LicenseServer.Web.Services.LicenseRegistration;
using ManagementServer.LicenseServerClient.LicenseServerApi;

namespace LicenseServer.Client
{
    /// <summary>
    /// The Management Server's licence on this node. It is enabled only while its activation key
    /// (issued by the licence server, or entered as an offline activation key) decrypts, is for
    /// this licence, product and node, is enabled and has not expired. The activation is kept in
    /// <see cref="LicenseActivationFile"/> and validated again on every read.
    /// </summary>
    [DataContract]
    public partial class ManagementServerLicenseActivation
    {
        /// <summary>
        /// Raised after an activation succeeded, with the activated licence.
        /// </summary>
        public static event Action<ManagementServerLicenseActivation> ActivateCompleted;

        public static string LicenseActivationFile { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ManagementServer", "LicenseActivation.xml");

        public ManagementServerLicenseActivation()
        {
        }

        /// <param name="isOfflineActivation">Whether offlineActivationKey is to be used instead of asking the licence server.</param>
        /// <param name="licenseKey">The licence key; null for the licence key activated before.</param>
        /// <param name="offlineActivationKey">The activation key entered for an offline activation.</param>
        public ManagementServerLicenseActivation(bool isOfflineActivation, string licenseKey, string offlineActivationKey)
        {
            IsOfflineActivation = isOfflineActivation;
            LicenseKey = licenseKey;
            ActivationKey = offlineActivationKey;
        }

        [DataMember]
        public string LicenseKey { get; set; }

        [DataMember]
        public bool IsOfflineActivation { get; set; }

        [DataMember]
        [XmlIgnore]
        public bool Enabled { get; set; }

        public string ActivationKey { get; set; }

        /// <summary>
        /// Reads the stored activation and validates it. A licence that fails validation is returned
        /// not enabled, or with throwOnError the validation's exception is thrown.
        /// </summary>
        public static ManagementServerLicenseActivation GetValidatedLicense(bool throwOnError)
        {
            var license = File.Exists(LicenseActivationFile)
                ? XmlSerializationHelper.Deserialize<ManagementServerLicenseActivation>(File.ReadAllText(LicenseActivationFile))
                : new ManagementServerLicenseActivation();
            try
            {
                license.Validate();
            }
            catch (Exception) when (!throwOnError)
            {
                license.Enabled = false;
            }
            return license;
        }

        /// <summary>
        /// Activates the licence: gets its activation key from the licence server at baseUri (unless
        /// offline), validates it, stores it and raises <see cref="ActivateCompleted"/>. A refusal
        /// throws and leaves the licence not enabled.
        /// </summary>
        public void Activate(string baseUri)
        {
            if (LicenseKey == null)
            {
                LicenseKey = GetValidatedLicense(false).LicenseKey;
            }

            if (!IsOfflineActivation)
            {
                try
                {
                    ActivationKey = new LicenseServerApiClient(baseUri.TrimEnd('/') + "/api").GetLicenseActivationKey(LicenseKey, MachineFingerPrint.GetId());
                }
                catch (ApiException ex)
                {
                    throw new InvalidLicenseKeyException(ex.Message, ex);
                }
                catch (HttpRequestException ex)
                {
                    throw new CommunicationFailedException(ex.Message, ex);
                }
            }

            Validate();

            Directory.CreateDirectory(Path.GetDirectoryName(LicenseActivationFile));
            File.WriteAllText(LicenseActivationFile, XmlSerializationHelper.Serialize(this));

            ActivateCompleted?.Invoke(this);
        }

        private void Validate()
        {
            Enabled = false;
            var licenseInformation = new ManagementServerLicenseInformation { LicenseKey = LicenseKey, Product = new Product() };
            LicenseActivation activation = LicenseActivationDecryptionHelper.DecryptLicenseActivationKey(licenseInformation, ActivationKey);
            Enabled = activation.Enabled && (!activation.ExpirationDate.HasValue || activation.ExpirationDate.Value > DateTime.UtcNow);
        }
    }
}
