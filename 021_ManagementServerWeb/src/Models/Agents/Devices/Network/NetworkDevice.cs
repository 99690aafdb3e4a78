/*
 * Models for network-share devices: a base with the name, share path, credentials and status type;
 * a create model that adds the password and sets a default status; an edit model that adds the
 * device id; and a details model that adds status and timestamps but no password. Validation comes
 * from data annotations on the base, so every derived form checks the same name and path rules.
 */
using System;
using System.Web;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc.Rendering;
using FluentValidation;
using FluentValidation.Results;
using ManagementServer.Common;

namespace ManagementServer.Web.Models.Agents.Devices.Network
{
    public class NetworkDeviceBaseViewModel : BaseViewModel
    {
        /// <summary>
        /// RegularExpressionAttribute must match the whole value, and the lookahead fails only when
        /// the entire name equals "Network", so "Network" is rejected while "Network1" and
        /// "network" pass.
        /// </summary>
        [Display(Name = "Device name")]
        [Required]
        [RegularExpression("^(?!Network$).+", ErrorMessage = "'Network' is a reserved keyword. Please specify a different device name.")]
        [StringLength(99)]      // Maximum device name is also limited by the backup client sending them in the API
        public string DeviceName { get; set; }

        /// <summary>
        /// In this verbatim string the pattern needs two literal backslashes followed by at least
        /// one character: "\\server\share" passes, while "C:\share" and a bare "\\" fail.
        /// </summary>
        [Required]
        [RegularExpression(@"^\\\\.+", ErrorMessage = @"Invalid device path. Device path must start with ""\\""")]
        [StringLength(259)]
        public string Path { get; set; }

        /// <summary>
        /// Keeps an empty posted domain as "" instead of converting it to null.
        /// </summary>
        [StringLength(127)]
        [DisplayFormat(ConvertEmptyStringToNull = false)]
        public string Domain { get; set; }

        [Display(Name = "User name")]
        [StringLength(127)]
        public string UserName { get; set; }

        [Display(Name = "Status Type")]
        public string StatusType { get; set; }
    }

    public class CreateNetworkDeviceViewModel : NetworkDeviceBaseViewModel
    {
        /// <summary>
        /// EditNetworkDeviceViewModel derives from this class, so edit forms also start with this
        /// status until binding overwrites it.
        /// </summary>
        public CreateNetworkDeviceViewModel()
        {
            // Default value is AddDevicePending
            StatusType = DeviceStatusType.AddDevicePending;
        }
        
        [StringLength(127)]
        public string Password { get; set; }

        /// <summary>
        /// Recomputed from Password on every read and never cached, so changing Password changes
        /// the result.
        /// </summary>
        public string EncryptedPassword
        {
            get { return Encryption.EncryptionUtility.Encrypt(Password); }
        }
    }

    public class EditNetworkDeviceViewModel : CreateNetworkDeviceViewModel
    {
        public long AgentNetworkDeviceId { get; set; }
    }

    /// <summary>
    /// Derives from the base rather than the create model, so it has no password and no default
    /// status type.
    /// </summary>
    public class NetworkDeviceDetailsViewModel : NetworkDeviceBaseViewModel
    {
        public long AgentNetworkDeviceId { get; set; }
        
        public string Status { get; set; }
        
        [Display(Name = "Status Updated")]
        public DateTime? StatusUpdated { get; set; }

        [Display(Name = "Last Updated")]
        public DateTime LastUpdated { get; set; }

        public DateTime Created { get; set; }
    }
}
