namespace LicenseServer.Web.Services.LicenseRegistration {
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Audit", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.Database.Model")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BaseProduct))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BaseProductBaseSupportSubscription))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BaseSupportSubscription))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SupportType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ValidatePurchaseEligibilityWindow))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BaseProductBaseUpgradeSubscription))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BaseUpgradeSubscription))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BaseProductType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CleverbridgeSubscription))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DataCenterLicense))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Tenant))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(OrphanCleverbridgeSubscriptionLicense))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(StorageClientLicense))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(StorageClientLicenseType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(StorageClientOEM))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(StorageClientLicenseChangeLog))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(StorageServerLicense))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(StorageServerLicenseChangeLog))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SupportSubscription))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TwoCheckoutSubscription))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UpgradeSubscription))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(License))]
    internal class Audit : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AuditUserNameField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AuditUserName {
            get {
                return this.AuditUserNameField;
            }
            set {
                if ((object.ReferenceEquals(this.AuditUserNameField, value) != true)) {
                    this.AuditUserNameField = value;
                    this.RaisePropertyChanged("AuditUserName");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
