/*
 * Holds the editable fields of a network-share device: path, domain, user name and password.
 * Data-annotation attributes limit lengths and make the path required, and the constructor adds
 * two conditional rules. Each setter returns early when the value is unchanged. Real changes are
 * announced through the editable base class, which raises both its base notification and its own
 * PropertyChanged event.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ManagementServer.Assets.Resources;
using ManagementServer.Common;
using ManagementServer.CustomAttributes.Validation;
using ManagementServer.ViewModel.AgentsAndGroups;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.ViewModel.Device
{
    public class AgentNetworkDeviceViewModel : EditableAgentDeviceViewModel<AgentNetworkDeviceViewModel>
    {
        /// <summary>
        /// Passes "Network" as the device type to the base class; both validation rules are
        /// registered once, per instance.
        /// </summary>
        public AgentNetworkDeviceViewModel(AgentViewModel viewModel) 
            : base("Network", viewModel)
        {
            // A user name becomes required as soon as a domain or password is entered. For
            // example, a non-empty Domain with an empty UserName fails, while leaving all three
            // empty passes.
            AddValidationFor(() => UserName).When(x => (!string.IsNullOrEmpty(x.Domain) || !string.IsNullOrEmpty(x.Password)) && string.IsNullOrEmpty(x.UserName)).Show("Username is required");
            // Compares case-insensitively, so "network" or "NETWORK" is rejected just like
            // "Network".
            AddValidationFor(() => Name).When(x => x.Name.Equals("Network", StringComparison.OrdinalIgnoreCase)).Show("'Network' is a reserved keyword. Please specify a different device name.");
        }

        private string _Path;
        /// <summary>
        /// The length limit applies in addition to Required: an empty path fails Required, and a
        /// 260-character path fails StringLength.
        /// </summary>
        [StringLength(259, ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "NetworkPathIsRestrictedTo259characters")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "NetworkPath")]
        [Required(ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "NetworkPathIsRequired")]
        public string Path
        {
            get { return _Path; }
            set
            {
                // string.Equals treats two nulls as equal, so assigning null over null raises no
                // notification; the other setters follow the same rule.
                if (string.Equals(_Path, value)) return;

                _Path = value;
                OnPropertyChanged("Path");
            }
        }

        private string _Domain;
        [StringLength(127, ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "DomainIsRestrictedTo127Characters")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Domain")]
        public string Domain
        {
            get { return _Domain; }
            set
            {
                if (string.Equals(_Domain, value)) return;

                _Domain = value;
                OnPropertyChanged("Domain");
            }
        }

        private string _UserName;
        [StringLength(127, ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "UsernameIsRestrictedTo127Characters")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Username")] //This MUST be formatted the way we want to appear
        public string UserName
        {
            get { return _UserName; }
            set
            {
                if (string.Equals(_UserName, value)) return;

                _UserName = value;
                OnPropertyChanged("UserName");
            }
        }

        private string _Password;
        [StringLength(127, ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "PasswordIsRestrictedTo127Characters")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Password")] //This MUST be formatted the way we want to appear
        public string Password
        {
            get { return _Password; }
            set
            {
                if (string.Equals(_Password, value)) return;

                _Password = value;
                OnPropertyChanged("Password");
            }
        }
    }
}
