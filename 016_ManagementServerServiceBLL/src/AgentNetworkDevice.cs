/*
 * Describes an agent device that reaches a network path with optional domain credentials, and
 * reports its type as the network device code. The Enterprise Library validator calls Validate,
 * which first runs the base device checks and then adds one result for each failed rule, so a
 * single pass can report several problems at once.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using ManagementServer.Database.Model.Localization;
using Encryption;

namespace ManagementServer.Service.BLL
{
    /// <summary>
    /// HasSelfValidation makes the validation block find methods marked SelfValidation and call
    /// them with a shared results collection.
    /// </summary>
    [HasSelfValidation]
    public class AgentNetworkDevice : AgentDevice
    {
        public string Path { get; set; }
        public string Domain { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        
        [SelfValidation]
        public void Validate(ValidationResults results)
        {
            base.Validate(results);

            if (string.IsNullOrWhiteSpace(this.Path))
            {
                // A blank or whitespace-only path gets a Required error, and only a non-blank path
                // reaches the length check, so at most one Path error is added.
                results.AddResult(new ValidationResult(string.Format(LocalizedText.PropertyRequired, "Path"), typeof(AgentNetworkDevice), "Path", "PathRequired", null));
            }
            else if (Path.Length < 1 || Path.Length > 259)
            {
                results.AddResult(new ValidationResult(string.Format(LocalizedText.PropertyLength, "Path", 1, 259),
                                                       typeof(AgentNetworkDevice), "Path", "PathLength", null));
            }

            // The name is compared ignoring case, so a device named "NETWORK" or "network" is
            // rejected just like "Network".
            if (!string.IsNullOrEmpty(Name) && Name.Equals("Network",StringComparison.OrdinalIgnoreCase))
            {
                results.AddResult(new ValidationResult(string.Format(LocalizedText.NetworkDeviceReservedKeyword ),
                                        typeof(AgentNetworkDevice), "DeviceName", "NetworkDeviceReservedKeyword", null));
            }
            
            if (!string.IsNullOrWhiteSpace(this.Domain) && this.Domain.Length > 127)
            {
                results.AddResult(new ValidationResult(string.Format(LocalizedText.PropertyLength, "Domain", 1, 127),
                                                       typeof(AgentNetworkDevice), "Domain", "DomainLength", null));
            }

            if (!string.IsNullOrWhiteSpace(this.UserName) && this.UserName.Length > 127)
            {
                results.AddResult(new ValidationResult(string.Format(LocalizedText.PropertyLength, "User name", 1, 127),
                                                       typeof(AgentNetworkDevice), "UserName", "UserNameLength", null));
            }

            // The password is decrypted before it is measured, so the 127-character limit applies
            // to the plain text, not to the longer stored form.
            if (!string.IsNullOrWhiteSpace(this.Password) && EncryptionUtility.Decrypt(this.Password).Length > 127)
            {
                results.AddResult(new ValidationResult(string.Format(LocalizedText.PropertyLength, "Password", 1, 127),
                                                       typeof(AgentNetworkDevice), "Password", "PasswordLength", null));
            }
        }

        public override int GetDeviceType()
        {
            return Common.DeviceTypes.Network;
        }
    }
}
