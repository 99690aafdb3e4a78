#pragma warning disable 1591

namespace LicenseServer.Web.Services.LicenseRegistration {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="LicenseSubscriptions", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.BL", IsReference=true)]
    internal class LicenseSubscriptions : ComplexObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long BaseProductBaseProductIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BaseProductBaseProductTypeIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BaseProductProductNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CreatedByField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime CreationDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> DeactivationDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EmailAddressField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int EvaluationDaysField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ExpirationDaysField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool HasExpirationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsEvaluationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long LicenseIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LicenseKeyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MaximumNumberOfActivationsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> SeedNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StorageClientLicenseStorageClientLicenseTypeDisplayNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StorageClientLicenseStorageClientOemDisplayNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool StorageServerLicenseEmbeddedStorageClientLicenseHasExpirationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long StorageServerLicenseEmbeddedStorageClientLicenseIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StorageServerLicenseEmbeddedStorageClientLicenseLicenseKeyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int StorageServerLicenseEmbeddedStorageClientLicenseSeedNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> StorageServerLicenseExpirationDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long StorageServerLicenseIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StorageServerLicenseLicenseTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int StorageServerLicenseNumberOfSeatsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] SubscriptionProductNamesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool UnlimitedActivationsField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long BaseProductBaseProductId {
            get {
                return this.BaseProductBaseProductIdField;
            }
            set {
                if ((this.BaseProductBaseProductIdField.Equals(value) != true)) {
                    this.BaseProductBaseProductIdField = value;
                    this.RaisePropertyChanged("BaseProductBaseProductId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BaseProductBaseProductTypeId {
            get {
                return this.BaseProductBaseProductTypeIdField;
            }
            set {
                if ((object.ReferenceEquals(this.BaseProductBaseProductTypeIdField, value) != true)) {
                    this.BaseProductBaseProductTypeIdField = value;
                    this.RaisePropertyChanged("BaseProductBaseProductTypeId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BaseProductProductName {
            get {
                return this.BaseProductProductNameField;
            }
            set {
                if ((object.ReferenceEquals(this.BaseProductProductNameField, value) != true)) {
                    this.BaseProductProductNameField = value;
                    this.RaisePropertyChanged("BaseProductProductName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CreatedBy {
            get {
                return this.CreatedByField;
            }
            set {
                if ((object.ReferenceEquals(this.CreatedByField, value) != true)) {
                    this.CreatedByField = value;
                    this.RaisePropertyChanged("CreatedBy");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime CreationDate {
            get {
                return this.CreationDateField;
            }
            set {
                if ((this.CreationDateField.Equals(value) != true)) {
                    this.CreationDateField = value;
                    this.RaisePropertyChanged("CreationDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> DeactivationDate {
            get {
                return this.DeactivationDateField;
            }
            set {
                if ((this.DeactivationDateField.Equals(value) != true)) {
                    this.DeactivationDateField = value;
                    this.RaisePropertyChanged("DeactivationDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EmailAddress {
            get {
                return this.EmailAddressField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailAddressField, value) != true)) {
                    this.EmailAddressField = value;
                    this.RaisePropertyChanged("EmailAddress");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Enabled {
            get {
                return this.EnabledField;
            }
            set {
                if ((this.EnabledField.Equals(value) != true)) {
                    this.EnabledField = value;
                    this.RaisePropertyChanged("Enabled");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int EvaluationDays {
            get {
                return this.EvaluationDaysField;
            }
            set {
                if ((this.EvaluationDaysField.Equals(value) != true)) {
                    this.EvaluationDaysField = value;
                    this.RaisePropertyChanged("EvaluationDays");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ExpirationDays {
            get {
                return this.ExpirationDaysField;
            }
            set {
                if ((this.ExpirationDaysField.Equals(value) != true)) {
                    this.ExpirationDaysField = value;
                    this.RaisePropertyChanged("ExpirationDays");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HasExpiration {
            get {
                return this.HasExpirationField;
            }
            set {
                if ((this.HasExpirationField.Equals(value) != true)) {
                    this.HasExpirationField = value;
                    this.RaisePropertyChanged("HasExpiration");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsEvaluation {
            get {
                return this.IsEvaluationField;
            }
            set {
                if ((this.IsEvaluationField.Equals(value) != true)) {
                    this.IsEvaluationField = value;
                    this.RaisePropertyChanged("IsEvaluation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long LicenseId {
            get {
                return this.LicenseIdField;
            }
            set {
                if ((this.LicenseIdField.Equals(value) != true)) {
                    this.LicenseIdField = value;
                    this.RaisePropertyChanged("LicenseId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LicenseKey {
            get {
                return this.LicenseKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.LicenseKeyField, value) != true)) {
                    this.LicenseKeyField = value;
                    this.RaisePropertyChanged("LicenseKey");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MaximumNumberOfActivations {
            get {
                return this.MaximumNumberOfActivationsField;
            }
            set {
                if ((this.MaximumNumberOfActivationsField.Equals(value) != true)) {
                    this.MaximumNumberOfActivationsField = value;
                    this.RaisePropertyChanged("MaximumNumberOfActivations");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> SeedNumber {
            get {
                return this.SeedNumberField;
            }
            set {
                if ((this.SeedNumberField.Equals(value) != true)) {
                    this.SeedNumberField = value;
                    this.RaisePropertyChanged("SeedNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StorageClientLicenseStorageClientLicenseTypeDisplayName {
            get {
                return this.StorageClientLicenseStorageClientLicenseTypeDisplayNameField;
            }
            set {
                if ((object.ReferenceEquals(this.StorageClientLicenseStorageClientLicenseTypeDisplayNameField, value) != true)) {
                    this.StorageClientLicenseStorageClientLicenseTypeDisplayNameField = value;
                    this.RaisePropertyChanged("StorageClientLicenseStorageClientLicenseTypeDisplayName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StorageClientLicenseStorageClientOemDisplayName {
            get {
                return this.StorageClientLicenseStorageClientOemDisplayNameField;
            }
            set {
                if ((object.ReferenceEquals(this.StorageClientLicenseStorageClientOemDisplayNameField, value) != true)) {
                    this.StorageClientLicenseStorageClientOemDisplayNameField = value;
                    this.RaisePropertyChanged("StorageClientLicenseStorageClientOemDisplayName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StorageServerLicenseEmbeddedStorageClientLicenseHasExpiration {
            get {
                return this.StorageServerLicenseEmbeddedStorageClientLicenseHasExpirationField;
            }
            set {
                if ((this.StorageServerLicenseEmbeddedStorageClientLicenseHasExpirationField.Equals(value) != true)) {
                    this.StorageServerLicenseEmbeddedStorageClientLicenseHasExpirationField = value;
                    this.RaisePropertyChanged("StorageServerLicenseEmbeddedStorageClientLicenseHasExpiration");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long StorageServerLicenseEmbeddedStorageClientLicenseId {
            get {
                return this.StorageServerLicenseEmbeddedStorageClientLicenseIdField;
            }
            set {
                if ((this.StorageServerLicenseEmbeddedStorageClientLicenseIdField.Equals(value) != true)) {
                    this.StorageServerLicenseEmbeddedStorageClientLicenseIdField = value;
                    this.RaisePropertyChanged("StorageServerLicenseEmbeddedStorageClientLicenseId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StorageServerLicenseEmbeddedStorageClientLicenseLicenseKey {
            get {
                return this.StorageServerLicenseEmbeddedStorageClientLicenseLicenseKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.StorageServerLicenseEmbeddedStorageClientLicenseLicenseKeyField, value) != true)) {
                    this.StorageServerLicenseEmbeddedStorageClientLicenseLicenseKeyField = value;
                    this.RaisePropertyChanged("StorageServerLicenseEmbeddedStorageClientLicenseLicenseKey");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int StorageServerLicenseEmbeddedStorageClientLicenseSeedNumber {
            get {
                return this.StorageServerLicenseEmbeddedStorageClientLicenseSeedNumberField;
            }
            set {
                if ((this.StorageServerLicenseEmbeddedStorageClientLicenseSeedNumberField.Equals(value) != true)) {
                    this.StorageServerLicenseEmbeddedStorageClientLicenseSeedNumberField = value;
                    this.RaisePropertyChanged("StorageServerLicenseEmbeddedStorageClientLicenseSeedNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> StorageServerLicenseExpirationDate {
            get {
                return this.StorageServerLicenseExpirationDateField;
            }
            set {
                if ((this.StorageServerLicenseExpirationDateField.Equals(value) != true)) {
                    this.StorageServerLicenseExpirationDateField = value;
                    this.RaisePropertyChanged("StorageServerLicenseExpirationDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long StorageServerLicenseId {
            get {
                return this.StorageServerLicenseIdField;
            }
            set {
                if ((this.StorageServerLicenseIdField.Equals(value) != true)) {
                    this.StorageServerLicenseIdField = value;
                    this.RaisePropertyChanged("StorageServerLicenseId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StorageServerLicenseLicenseType {
            get {
                return this.StorageServerLicenseLicenseTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.StorageServerLicenseLicenseTypeField, value) != true)) {
                    this.StorageServerLicenseLicenseTypeField = value;
                    this.RaisePropertyChanged("StorageServerLicenseLicenseType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int StorageServerLicenseNumberOfSeats {
            get {
                return this.StorageServerLicenseNumberOfSeatsField;
            }
            set {
                if ((this.StorageServerLicenseNumberOfSeatsField.Equals(value) != true)) {
                    this.StorageServerLicenseNumberOfSeatsField = value;
                    this.RaisePropertyChanged("StorageServerLicenseNumberOfSeats");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] SubscriptionProductNames {
            get {
                return this.SubscriptionProductNamesField;
            }
            set {
                if ((object.ReferenceEquals(this.SubscriptionProductNamesField, value) != true)) {
                    this.SubscriptionProductNamesField = value;
                    this.RaisePropertyChanged("SubscriptionProductNames");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool UnlimitedActivations {
            get {
                return this.UnlimitedActivationsField;
            }
            set {
                if ((this.UnlimitedActivationsField.Equals(value) != true)) {
                    this.UnlimitedActivationsField = value;
                    this.RaisePropertyChanged("UnlimitedActivations");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="OrderLicenseSubscriptionActivationInformation", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.BL", IsReference=true)]
    internal class OrderLicenseSubscriptionActivationInformation : ComplexObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CustomerIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CustomerTypeIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private LicenseSubscriptionActivationInformation[] LicenseInformationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OrderConnectionIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OrderConnectionTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> OrderDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long OrderIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TenantField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CustomerId {
            get {
                return this.CustomerIdField;
            }
            set {
                if ((object.ReferenceEquals(this.CustomerIdField, value) != true)) {
                    this.CustomerIdField = value;
                    this.RaisePropertyChanged("CustomerId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CustomerTypeId {
            get {
                return this.CustomerTypeIdField;
            }
            set {
                if ((object.ReferenceEquals(this.CustomerTypeIdField, value) != true)) {
                    this.CustomerTypeIdField = value;
                    this.RaisePropertyChanged("CustomerTypeId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public LicenseSubscriptionActivationInformation[] LicenseInformation {
            get {
                return this.LicenseInformationField;
            }
            set {
                if ((object.ReferenceEquals(this.LicenseInformationField, value) != true)) {
                    this.LicenseInformationField = value;
                    this.RaisePropertyChanged("LicenseInformation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OrderConnectionId {
            get {
                return this.OrderConnectionIdField;
            }
            set {
                if ((object.ReferenceEquals(this.OrderConnectionIdField, value) != true)) {
                    this.OrderConnectionIdField = value;
                    this.RaisePropertyChanged("OrderConnectionId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OrderConnectionType {
            get {
                return this.OrderConnectionTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.OrderConnectionTypeField, value) != true)) {
                    this.OrderConnectionTypeField = value;
                    this.RaisePropertyChanged("OrderConnectionType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> OrderDate {
            get {
                return this.OrderDateField;
            }
            set {
                if ((this.OrderDateField.Equals(value) != true)) {
                    this.OrderDateField = value;
                    this.RaisePropertyChanged("OrderDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long OrderId {
            get {
                return this.OrderIdField;
            }
            set {
                if ((this.OrderIdField.Equals(value) != true)) {
                    this.OrderIdField = value;
                    this.RaisePropertyChanged("OrderId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Tenant {
            get {
                return this.TenantField;
            }
            set {
                if ((object.ReferenceEquals(this.TenantField, value) != true)) {
                    this.TenantField = value;
                    this.RaisePropertyChanged("Tenant");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="LicenseSubscriptionActivationInformation", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.BL", IsReference=true)]
    internal class LicenseSubscriptionActivationInformation : ComplexObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> ActivationDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BaseProductNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsEditableField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsEvaluationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LatestActivatedVersionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> LicenseIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LicenseKeyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MaximumNumberOfActivationsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProductSkuNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> SerialNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> SupportSubscriptionDeactivationDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool SupportSubscriptionDefaultField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool SupportSubscriptionEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> SupportSubscriptionExpirationDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> SupportSubscriptionIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TenantField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> UpgradeSubscriptionDeactivationDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool UpgradeSubscriptionDefaultField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool UpgradeSubscriptionEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> UpgradeSubscriptionExpirationDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> UpgradeSubscriptionIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> ActivationDate {
            get {
                return this.ActivationDateField;
            }
            set {
                if ((this.ActivationDateField.Equals(value) != true)) {
                    this.ActivationDateField = value;
                    this.RaisePropertyChanged("ActivationDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BaseProductName {
            get {
                return this.BaseProductNameField;
            }
            set {
                if ((object.ReferenceEquals(this.BaseProductNameField, value) != true)) {
                    this.BaseProductNameField = value;
                    this.RaisePropertyChanged("BaseProductName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsEditable {
            get {
                return this.IsEditableField;
            }
            set {
                if ((this.IsEditableField.Equals(value) != true)) {
                    this.IsEditableField = value;
                    this.RaisePropertyChanged("IsEditable");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsEvaluation {
            get {
                return this.IsEvaluationField;
            }
            set {
                if ((this.IsEvaluationField.Equals(value) != true)) {
                    this.IsEvaluationField = value;
                    this.RaisePropertyChanged("IsEvaluation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LatestActivatedVersion {
            get {
                return this.LatestActivatedVersionField;
            }
            set {
                if ((object.ReferenceEquals(this.LatestActivatedVersionField, value) != true)) {
                    this.LatestActivatedVersionField = value;
                    this.RaisePropertyChanged("LatestActivatedVersion");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> LicenseId {
            get {
                return this.LicenseIdField;
            }
            set {
                if ((this.LicenseIdField.Equals(value) != true)) {
                    this.LicenseIdField = value;
                    this.RaisePropertyChanged("LicenseId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LicenseKey {
            get {
                return this.LicenseKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.LicenseKeyField, value) != true)) {
                    this.LicenseKeyField = value;
                    this.RaisePropertyChanged("LicenseKey");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MaximumNumberOfActivations {
            get {
                return this.MaximumNumberOfActivationsField;
            }
            set {
                if ((this.MaximumNumberOfActivationsField.Equals(value) != true)) {
                    this.MaximumNumberOfActivationsField = value;
                    this.RaisePropertyChanged("MaximumNumberOfActivations");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductSkuName {
            get {
                return this.ProductSkuNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ProductSkuNameField, value) != true)) {
                    this.ProductSkuNameField = value;
                    this.RaisePropertyChanged("ProductSkuName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> SerialNumber {
            get {
                return this.SerialNumberField;
            }
            set {
                if ((this.SerialNumberField.Equals(value) != true)) {
                    this.SerialNumberField = value;
                    this.RaisePropertyChanged("SerialNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> SupportSubscriptionDeactivationDate {
            get {
                return this.SupportSubscriptionDeactivationDateField;
            }
            set {
                if ((this.SupportSubscriptionDeactivationDateField.Equals(value) != true)) {
                    this.SupportSubscriptionDeactivationDateField = value;
                    this.RaisePropertyChanged("SupportSubscriptionDeactivationDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SupportSubscriptionDefault {
            get {
                return this.SupportSubscriptionDefaultField;
            }
            set {
                if ((this.SupportSubscriptionDefaultField.Equals(value) != true)) {
                    this.SupportSubscriptionDefaultField = value;
                    this.RaisePropertyChanged("SupportSubscriptionDefault");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SupportSubscriptionEnabled {
            get {
                return this.SupportSubscriptionEnabledField;
            }
            set {
                if ((this.SupportSubscriptionEnabledField.Equals(value) != true)) {
                    this.SupportSubscriptionEnabledField = value;
                    this.RaisePropertyChanged("SupportSubscriptionEnabled");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> SupportSubscriptionExpirationDate {
            get {
                return this.SupportSubscriptionExpirationDateField;
            }
            set {
                if ((this.SupportSubscriptionExpirationDateField.Equals(value) != true)) {
                    this.SupportSubscriptionExpirationDateField = value;
                    this.RaisePropertyChanged("SupportSubscriptionExpirationDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> SupportSubscriptionId {
            get {
                return this.SupportSubscriptionIdField;
            }
            set {
                if ((this.SupportSubscriptionIdField.Equals(value) != true)) {
                    this.SupportSubscriptionIdField = value;
                    this.RaisePropertyChanged("SupportSubscriptionId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Tenant {
            get {
                return this.TenantField;
            }
            set {
                if ((object.ReferenceEquals(this.TenantField, value) != true)) {
                    this.TenantField = value;
                    this.RaisePropertyChanged("Tenant");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> UpgradeSubscriptionDeactivationDate {
            get {
                return this.UpgradeSubscriptionDeactivationDateField;
            }
            set {
                if ((this.UpgradeSubscriptionDeactivationDateField.Equals(value) != true)) {
                    this.UpgradeSubscriptionDeactivationDateField = value;
                    this.RaisePropertyChanged("UpgradeSubscriptionDeactivationDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool UpgradeSubscriptionDefault {
            get {
                return this.UpgradeSubscriptionDefaultField;
            }
            set {
                if ((this.UpgradeSubscriptionDefaultField.Equals(value) != true)) {
                    this.UpgradeSubscriptionDefaultField = value;
                    this.RaisePropertyChanged("UpgradeSubscriptionDefault");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool UpgradeSubscriptionEnabled {
            get {
                return this.UpgradeSubscriptionEnabledField;
            }
            set {
                if ((this.UpgradeSubscriptionEnabledField.Equals(value) != true)) {
                    this.UpgradeSubscriptionEnabledField = value;
                    this.RaisePropertyChanged("UpgradeSubscriptionEnabled");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> UpgradeSubscriptionExpirationDate {
            get {
                return this.UpgradeSubscriptionExpirationDateField;
            }
            set {
                if ((this.UpgradeSubscriptionExpirationDateField.Equals(value) != true)) {
                    this.UpgradeSubscriptionExpirationDateField = value;
                    this.RaisePropertyChanged("UpgradeSubscriptionExpirationDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> UpgradeSubscriptionId {
            get {
                return this.UpgradeSubscriptionIdField;
            }
            set {
                if ((this.UpgradeSubscriptionIdField.Equals(value) != true)) {
                    this.UpgradeSubscriptionIdField = value;
                    this.RaisePropertyChanged("UpgradeSubscriptionId");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Order", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.BL", IsReference=true)]
    internal class Order : ComplexObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ConnectionTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CustomerIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CustomerTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private OrderItem[] ItemsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime OrderDateUtcField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OrderNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long SecuredByTenantIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ConnectionType {
            get {
                return this.ConnectionTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.ConnectionTypeField, value) != true)) {
                    this.ConnectionTypeField = value;
                    this.RaisePropertyChanged("ConnectionType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CustomerId {
            get {
                return this.CustomerIdField;
            }
            set {
                if ((object.ReferenceEquals(this.CustomerIdField, value) != true)) {
                    this.CustomerIdField = value;
                    this.RaisePropertyChanged("CustomerId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CustomerType {
            get {
                return this.CustomerTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.CustomerTypeField, value) != true)) {
                    this.CustomerTypeField = value;
                    this.RaisePropertyChanged("CustomerType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public OrderItem[] Items {
            get {
                return this.ItemsField;
            }
            set {
                if ((object.ReferenceEquals(this.ItemsField, value) != true)) {
                    this.ItemsField = value;
                    this.RaisePropertyChanged("Items");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime OrderDateUtc {
            get {
                return this.OrderDateUtcField;
            }
            set {
                if ((this.OrderDateUtcField.Equals(value) != true)) {
                    this.OrderDateUtcField = value;
                    this.RaisePropertyChanged("OrderDateUtc");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OrderNumber {
            get {
                return this.OrderNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.OrderNumberField, value) != true)) {
                    this.OrderNumberField = value;
                    this.RaisePropertyChanged("OrderNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long SecuredByTenantId {
            get {
                return this.SecuredByTenantIdField;
            }
            set {
                if ((this.SecuredByTenantIdField.Equals(value) != true)) {
                    this.SecuredByTenantIdField = value;
                    this.RaisePropertyChanged("SecuredByTenantId");
                }
            }
        }
    }
}

#pragma warning restore 1591
