namespace LicenseServer.Web.Services.LicenseRegistration {
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="BaseProductBaseSupportSubscription", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.Database.Model")]
    internal class BaseProductBaseSupportSubscription : Audit {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BaseProduct BaseProductField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long BaseProductBaseSupportSubscriptionIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long BaseProductIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BaseSupportSubscription BaseSupportSubscriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long BaseSupportSubscriptionIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BaseProduct BaseProduct {
            get {
                return this.BaseProductField;
            }
            set {
                if ((object.ReferenceEquals(this.BaseProductField, value) != true)) {
                    this.BaseProductField = value;
                    this.RaisePropertyChanged("BaseProduct");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long BaseProductBaseSupportSubscriptionId {
            get {
                return this.BaseProductBaseSupportSubscriptionIdField;
            }
            set {
                if ((this.BaseProductBaseSupportSubscriptionIdField.Equals(value) != true)) {
                    this.BaseProductBaseSupportSubscriptionIdField = value;
                    this.RaisePropertyChanged("BaseProductBaseSupportSubscriptionId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long BaseProductId {
            get {
                return this.BaseProductIdField;
            }
            set {
                if ((this.BaseProductIdField.Equals(value) != true)) {
                    this.BaseProductIdField = value;
                    this.RaisePropertyChanged("BaseProductId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BaseSupportSubscription BaseSupportSubscription {
            get {
                return this.BaseSupportSubscriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.BaseSupportSubscriptionField, value) != true)) {
                    this.BaseSupportSubscriptionField = value;
                    this.RaisePropertyChanged("BaseSupportSubscription");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long BaseSupportSubscriptionId {
            get {
                return this.BaseSupportSubscriptionIdField;
            }
            set {
                if ((this.BaseSupportSubscriptionIdField.Equals(value) != true)) {
                    this.BaseSupportSubscriptionIdField = value;
                    this.RaisePropertyChanged("BaseSupportSubscriptionId");
                }
            }
        }
    }
}
