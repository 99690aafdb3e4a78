namespace ManagementServer.ManagementService {
    using System.Runtime.Serialization;
    using System.Diagnostics;
    using System.CodeDom.Compiler;

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="RestorePolicy", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class RestorePolicy : RestoreJob {
        
        private RestoreMedia MediaField;
        
        private System.Collections.Generic.IEnumerable<BasePolicySelection> SelectionsField;
        
        private string SessionNameField;
        
        private RestorePolicySettings SettingsField;

        [DataMemberAttribute()]
        public RestoreMedia Media {
            get {
                return this.MediaField;
            }
            set {
                if ((object.ReferenceEquals(this.MediaField, value) != true)) {
                    this.MediaField = value;
                    this.RaisePropertyChanged("Media");
                }
            }
        }
        
        [DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<BasePolicySelection> Selections {
            get {
                return this.SelectionsField;
            }
            set {
                if ((object.ReferenceEquals(this.SelectionsField, value) != true)) {
                    this.SelectionsField = value;
                    this.RaisePropertyChanged("Selections");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string SessionName {
            get {
                return this.SessionNameField;
            }
            set {
                if ((object.ReferenceEquals(this.SessionNameField, value) != true)) {
                    this.SessionNameField = value;
                    this.RaisePropertyChanged("SessionName");
                }
            }
        }
        
        [DataMemberAttribute()]
        public RestorePolicySettings Settings {
            get {
                return this.SettingsField;
            }
            set {
                if ((object.ReferenceEquals(this.SettingsField, value) != true)) {
                    this.SettingsField = value;
                    this.RaisePropertyChanged("Settings");
                }
            }
        }
    }
}
