/*
 * Describes an agent device that connects to a server by IP address with required credentials, and
 * carries encryption, bandwidth, CPU throttling and port settings. Its type is reported as the XSP
 * device code. Validate runs the base device checks first and then tests every rule on its own,
 * adding one result for each broken rule, so one call can return many errors. The password and
 * secret key are measured after decryption, while the other text fields are measured as stored.
 */
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using ManagementServer.Database.Model.Localization;
using Encryption;

namespace ManagementServer.Service.BLL
{
    /// <summary>
    /// The validation block calls each SelfValidation method of this class with the shared results
    /// collection.
    /// </summary>
    [HasSelfValidation]
    public class AgentXspDevice : AgentDevice
    {
        public string RootPath { get; set; }
        public string IPAddress { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }

        public bool SpecifyCredentials { get; set; }

        public string SecretKey { get; set; }
        public string SecretKeyHint { get; set; }
        public long EncryptionType { get; set; }
        public bool SpecifySecretKey { get; set; }
        public bool ForceUsePasswordForKey { get; set; }
        public bool ForceSetSecretKey { get; set; }
        public bool ForceDESEncryption { get; set; }

        /// <summary>
        /// BackupDir is named "Temporary files folder" in its length message.
        /// </summary>
        public string BackupDir { get; set; }
        public bool SendDeletedFiles { get; set; }
        public bool SecretBlockBackup { get; set; }
        public bool BandwidthLimited { get; set; }
        public long BandwidthValue { get; set; }
        public long ThrottleValue { get; set; }
        public long ServerPort { get; set; }

        [SelfValidation]
        public void Validate(ValidationResults results)
        {
            base.Validate(results);

            // IP address, user name and password are all required: a blank or whitespace-only
            // value gets a Required error and skips its length check.
            if (string.IsNullOrWhiteSpace(this.IPAddress))
            {
                results.AddResult(new ValidationResult(string.Format(LocalizedText.PropertyRequired, "IP Address"), typeof(AgentXspDevice), "IPAddress", "IPAddressRequired", null));
            }
            else if (IPAddress.Length < 1 || IPAddress.Length > 64)
            {
                results.AddResult(new ValidationResult(string.Format(LocalizedText.PropertyLength, "IP Address", 1, 64),
                                                       typeof(AgentXspDevice), "IPAddress", "IPAddressLength", null));
            }

            if (string.IsNullOrWhiteSpace(this.UserName))
            {
                results.AddResult(new ValidationResult(string.Format(LocalizedText.PropertyRequired, "User name"), typeof(AgentXspDevice), "UserName", "UserNameRequired", null));
            }
            else if (this.UserName.Length < 1 || this.UserName.Length > 64)
            {
                results.AddResult(new ValidationResult(string.Format(LocalizedText.PropertyLength, "User name", 1, 64),
                                                       typeof(AgentXspDevice), "UserName", "UserNameLength", null));
            }

            if (string.IsNullOrWhiteSpace(this.Password))
            {
                results.AddResult(new ValidationResult(string.Format(LocalizedText.PropertyRequired, "Password"), typeof(AgentXspDevice), "Password", "PasswordRequired", null));
            }
            else if (this.Password.Length < 1 || EncryptionUtility.Decrypt(this.Password).Length > 64)
            {
                results.AddResult(new ValidationResult(string.Format(LocalizedText.PropertyLength, "Password", 1, 64),
                                                       typeof(AgentXspDevice), "Password", "PasswordLength", null));
            }

            // Root path, secret key, hint and temporary folder are optional, and each is
            // length-checked only when it is not blank.
            if (!string.IsNullOrWhiteSpace(this.RootPath) && this.RootPath.Length > 256)
            {
                results.AddResult(new ValidationResult(string.Format(LocalizedText.PropertyLength, "Root Path", 1, 256),
                                                       typeof(AgentXspDevice), "RootPath", "RootPathLength", null));
            }

            // The key is decrypted only when it is not blank, and its plain text must be at most
            // 64 characters.
            if (!string.IsNullOrWhiteSpace(this.SecretKey) && EncryptionUtility.Decrypt(this.SecretKey).Length > 64)
            {
                results.AddResult(new ValidationResult(string.Format(LocalizedText.PropertyLength, "Secret Key", 1, 64),
                                                       typeof(AgentXspDevice), "SecretKey", "SecretKeyLength", null));
            }

            if (!string.IsNullOrWhiteSpace(this.SecretKeyHint) && this.SecretKeyHint.Length > 64)
            {
                results.AddResult(new ValidationResult(string.Format(LocalizedText.PropertyLength, "Secret key hint", 1, 64),
                                                       typeof(AgentXspDevice), "SecretKeyHint", "SecretKeyHintLength", null));
            }

            if (!string.IsNullOrWhiteSpace(this.BackupDir) && this.BackupDir.Length > 256)
            {
                results.AddResult(new ValidationResult(string.Format(LocalizedText.PropertyLength, "Temporary files folder", 1, 256),
                                                       typeof(AgentXspDevice), "BackupDir", "BackupDirLength", null));
            }

            // The numeric settings are always checked, even when BandwidthLimited is false; a
            // bandwidth of 0 is accepted because the range starts at 0.
            if (this.BandwidthValue < 0 || this.BandwidthValue > 2097151)
            {
                results.AddResult(new ValidationResult(string.Format(LocalizedText.PropertyAcceptableRange, "Bandwidth", 0, 2097151),
                                                        typeof(AgentXspDevice), "BandwidthValue", "BandwidthValueRange", null));
            }

            // Throttle must be 1 to 100, so a new instance, whose long properties start at 0,
            // fails here until ThrottleValue is set.
            if (this.ThrottleValue < 1 || this.ThrottleValue > 100)
            {
                results.AddResult(new ValidationResult(string.Format(LocalizedText.PropertyAcceptableRange, "CPU utilization", 1, 100),
                                                        typeof(AgentXspDevice), "ThrottleValueValue", "ThrottleValueRange", null));
            }

            // The port must lie in the TCP/UDP range 1 to 65535, so the default of 0 fails and
            // ServerPort must be set before validating; 8080, for example, passes.
            if (this.ServerPort < 1 || this.ServerPort > 65535)
            {
                results.AddResult(new ValidationResult(string.Format(LocalizedText.PropertyAcceptableRange, "Server port number", 1, 65535),
                                                        typeof(AgentXspDevice), "ServerPort", "ServerPortRange", null));
            }
        }

        public override int GetDeviceType()
        {
            return Common.DeviceTypes.XSP;
        }
    }
}
