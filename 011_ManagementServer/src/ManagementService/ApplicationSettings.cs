namespace ManagementServer.ManagementService {
    using System.Runtime.Serialization;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.CodeDom.Compiler;

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]    
    [DataContractAttribute(Name="ApplicationSettings", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class ApplicationSettings : INotifyPropertyChanged {
        
        private int AgentConnectionStatusCheckTimeIntervalMinutesField;
        
        private int AgentConnectionTimeoutMinutesField;
        
        private int AutoRefreshIntervalMinutesField;
        
        private string EmailSenderAddressField;
        
        private string EmailSenderNameField;
        
        private string EmailServerAddressField;
        
        private string EmailServerPasswordField;
        
        private int EmailServerPortField;
        
        private bool EmailServerRequiresAuthenticationField;
        
        private int EmailServerRetryCountField;
        
        private int EmailServerTimeoutIntervalInSecondsField;
        
        private string EmailServerTypeNameField;
        
        private bool EmailServerUseSslField;
        
        private string EmailServerUserNameField;

        private bool EnableAutoRefreshField;
        
        private bool EnableDeleteAgentExcessLogsField;
        
        private bool EnableDeleteOldLogsField;
        
        private int MaximumLogAgeInDaysField;
        
        private int MaximumLogNumberPerAgentField;

        public event PropertyChangedEventHandler PropertyChanged;
		
		protected void RaisePropertyChanged(string propertyName) {
			if ((PropertyChanged != null)) {
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

        [DataMemberAttribute()]
        public int AgentConnectionStatusCheckTimeIntervalMinutes {
            get {
                return this.AgentConnectionStatusCheckTimeIntervalMinutesField;
            }
            set {
                if ((this.AgentConnectionStatusCheckTimeIntervalMinutesField.Equals(value) != true)) {
                    this.AgentConnectionStatusCheckTimeIntervalMinutesField = value;
                    this.RaisePropertyChanged("AgentConnectionStatusCheckTimeIntervalMinutes");
                }
            }
        }
        
        [DataMemberAttribute()]
        public int AgentConnectionTimeoutMinutes {
            get {
                return this.AgentConnectionTimeoutMinutesField;
            }
            set {
                if ((this.AgentConnectionTimeoutMinutesField.Equals(value) != true)) {
                    this.AgentConnectionTimeoutMinutesField = value;
                    this.RaisePropertyChanged("AgentConnectionTimeoutMinutes");
                }
            }
        }

        [DataMemberAttribute()]
        public int AutoRefreshIntervalMinutes {
            get {
                return this.AutoRefreshIntervalMinutesField;
            }
            set {
                if ((this.AutoRefreshIntervalMinutesField.Equals(value) != true)) {
                    this.AutoRefreshIntervalMinutesField = value;
                    this.RaisePropertyChanged("AutoRefreshIntervalMinutes");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string EmailSenderAddress {
            get {
                return this.EmailSenderAddressField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailSenderAddressField, value) != true)) {
                    this.EmailSenderAddressField = value;
                    this.RaisePropertyChanged("EmailSenderAddress");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string EmailSenderName {
            get {
                return this.EmailSenderNameField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailSenderNameField, value) != true)) {
                    this.EmailSenderNameField = value;
                    this.RaisePropertyChanged("EmailSenderName");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string EmailServerAddress {
            get {
                return this.EmailServerAddressField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailServerAddressField, value) != true)) {
                    this.EmailServerAddressField = value;
                    this.RaisePropertyChanged("EmailServerAddress");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string EmailServerPassword {
            get {
                return this.EmailServerPasswordField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailServerPasswordField, value) != true)) {
                    this.EmailServerPasswordField = value;
                    this.RaisePropertyChanged("EmailServerPassword");
                }
            }
        }
        
        [DataMemberAttribute()]
        public int EmailServerPort {
            get {
                return this.EmailServerPortField;
            }
            set {
                if ((this.EmailServerPortField.Equals(value) != true)) {
                    this.EmailServerPortField = value;
                    this.RaisePropertyChanged("EmailServerPort");
                }
            }
        }

        [DataMemberAttribute()]
        public bool EmailServerRequiresAuthentication {
            get {
                return this.EmailServerRequiresAuthenticationField;
            }
            set {
                if ((this.EmailServerRequiresAuthenticationField.Equals(value) != true)) {
                    this.EmailServerRequiresAuthenticationField = value;
                    this.RaisePropertyChanged("EmailServerRequiresAuthentication");
                }
            }
        }
        
        [DataMemberAttribute()]
        public int EmailServerRetryCount {
            get {
                return this.EmailServerRetryCountField;
            }
            set {
                if ((this.EmailServerRetryCountField.Equals(value) != true)) {
                    this.EmailServerRetryCountField = value;
                    this.RaisePropertyChanged("EmailServerRetryCount");
                }
            }
        }

        [DataMemberAttribute()]
        public int EmailServerTimeoutIntervalInSeconds {
            get {
                return this.EmailServerTimeoutIntervalInSecondsField;
            }
            set {
                if ((this.EmailServerTimeoutIntervalInSecondsField.Equals(value) != true)) {
                    this.EmailServerTimeoutIntervalInSecondsField = value;
                    this.RaisePropertyChanged("EmailServerTimeoutIntervalInSeconds");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string EmailServerTypeName {
            get {
                return this.EmailServerTypeNameField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailServerTypeNameField, value) != true)) {
                    this.EmailServerTypeNameField = value;
                    this.RaisePropertyChanged("EmailServerTypeName");
                }
            }
        }
        
        [DataMemberAttribute()]
        public bool EmailServerUseSsl {
            get {
                return this.EmailServerUseSslField;
            }
            set {
                if ((this.EmailServerUseSslField.Equals(value) != true)) {
                    this.EmailServerUseSslField = value;
                    this.RaisePropertyChanged("EmailServerUseSsl");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string EmailServerUserName {
            get {
                return this.EmailServerUserNameField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailServerUserNameField, value) != true)) {
                    this.EmailServerUserNameField = value;
                    this.RaisePropertyChanged("EmailServerUserName");
                }
            }
        }
        
        [DataMemberAttribute()]
        public bool EnableAutoRefresh {
            get {
                return this.EnableAutoRefreshField;
            }
            set {
                if ((this.EnableAutoRefreshField.Equals(value) != true)) {
                    this.EnableAutoRefreshField = value;
                    this.RaisePropertyChanged("EnableAutoRefresh");
                }
            }
        }
        
        [DataMemberAttribute()]
        public bool EnableDeleteAgentExcessLogs {
            get {
                return this.EnableDeleteAgentExcessLogsField;
            }
            set {
                if ((this.EnableDeleteAgentExcessLogsField.Equals(value) != true)) {
                    this.EnableDeleteAgentExcessLogsField = value;
                    this.RaisePropertyChanged("EnableDeleteAgentExcessLogs");
                }
            }
        }
        
        [DataMemberAttribute()]
        public bool EnableDeleteOldLogs {
            get {
                return this.EnableDeleteOldLogsField;
            }
            set {
                if ((this.EnableDeleteOldLogsField.Equals(value) != true)) {
                    this.EnableDeleteOldLogsField = value;
                    this.RaisePropertyChanged("EnableDeleteOldLogs");
                }
            }
        }
        
        [DataMemberAttribute()]
        public int MaximumLogAgeInDays {
            get {
                return this.MaximumLogAgeInDaysField;
            }
            set {
                if ((this.MaximumLogAgeInDaysField.Equals(value) != true)) {
                    this.MaximumLogAgeInDaysField = value;
                    this.RaisePropertyChanged("MaximumLogAgeInDays");
                }
            }
        }
        
        [DataMemberAttribute()]
        public int MaximumLogNumberPerAgent {
            get {
                return this.MaximumLogNumberPerAgentField;
            }
            set {
                if ((this.MaximumLogNumberPerAgentField.Equals(value) != true)) {
                    this.MaximumLogNumberPerAgentField = value;
                    this.RaisePropertyChanged("MaximumLogNumberPerAgent");
                }
            }
        }
    }
}
