namespace LicenseServer.Web.Services.LicenseRegistration {
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="BaseProduct", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.Database.Model")]
    internal class BaseProduct : Audit {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AllowGeneratingOfflineLicenseActivationKeyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BaseProductBaseSupportSubscription[] BaseProductBaseSupportSubscriptionsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BaseProductBaseUpgradeSubscription[] BaseProductBaseUpgradeSubscriptionsField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long BaseProductIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BaseProductType BaseProductTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BaseProductTypeIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CompanyFullNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CompanyShortNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int EvaluationDaysField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ExpirationDaysField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ExpirationMonthsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ExpirationYearsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool HasExpirationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsEvaluationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MajorVersionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MinorVersionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumberOfActivationsPerLicenseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProductNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long ProductTypeIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PurchaseUrlField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime ReleasedDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool SetExpirationOnDateOfPurchaseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool UnlimitedActivationsField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AllowGeneratingOfflineLicenseActivationKey {
            get {
                return this.AllowGeneratingOfflineLicenseActivationKeyField;
            }
            set {
                if ((this.AllowGeneratingOfflineLicenseActivationKeyField.Equals(value) != true)) {
                    this.AllowGeneratingOfflineLicenseActivationKeyField = value;
                    this.RaisePropertyChanged("AllowGeneratingOfflineLicenseActivationKey");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BaseProductBaseSupportSubscription[] BaseProductBaseSupportSubscriptions {
            get {
                return this.BaseProductBaseSupportSubscriptionsField;
            }
            set {
                if ((object.ReferenceEquals(this.BaseProductBaseSupportSubscriptionsField, value) != true)) {
                    this.BaseProductBaseSupportSubscriptionsField = value;
                    this.RaisePropertyChanged("BaseProductBaseSupportSubscriptions");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BaseProductBaseUpgradeSubscription[] BaseProductBaseUpgradeSubscriptions {
            get {
                return this.BaseProductBaseUpgradeSubscriptionsField;
            }
            set {
                if ((object.ReferenceEquals(this.BaseProductBaseUpgradeSubscriptionsField, value) != true)) {
                    this.BaseProductBaseUpgradeSubscriptionsField = value;
                    this.RaisePropertyChanged("BaseProductBaseUpgradeSubscriptions");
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
        public BaseProductType BaseProductType {
            get {
                return this.BaseProductTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.BaseProductTypeField, value) != true)) {
                    this.BaseProductTypeField = value;
                    this.RaisePropertyChanged("BaseProductType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BaseProductTypeId {
            get {
                return this.BaseProductTypeIdField;
            }
            set {
                if ((object.ReferenceEquals(this.BaseProductTypeIdField, value) != true)) {
                    this.BaseProductTypeIdField = value;
                    this.RaisePropertyChanged("BaseProductTypeId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CompanyFullName {
            get {
                return this.CompanyFullNameField;
            }
            set {
                if ((object.ReferenceEquals(this.CompanyFullNameField, value) != true)) {
                    this.CompanyFullNameField = value;
                    this.RaisePropertyChanged("CompanyFullName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CompanyShortName {
            get {
                return this.CompanyShortNameField;
            }
            set {
                if ((object.ReferenceEquals(this.CompanyShortNameField, value) != true)) {
                    this.CompanyShortNameField = value;
                    this.RaisePropertyChanged("CompanyShortName");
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
        public int ExpirationMonths {
            get {
                return this.ExpirationMonthsField;
            }
            set {
                if ((this.ExpirationMonthsField.Equals(value) != true)) {
                    this.ExpirationMonthsField = value;
                    this.RaisePropertyChanged("ExpirationMonths");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ExpirationYears {
            get {
                return this.ExpirationYearsField;
            }
            set {
                if ((this.ExpirationYearsField.Equals(value) != true)) {
                    this.ExpirationYearsField = value;
                    this.RaisePropertyChanged("ExpirationYears");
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
        public int MajorVersion {
            get {
                return this.MajorVersionField;
            }
            set {
                if ((this.MajorVersionField.Equals(value) != true)) {
                    this.MajorVersionField = value;
                    this.RaisePropertyChanged("MajorVersion");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MinorVersion {
            get {
                return this.MinorVersionField;
            }
            set {
                if ((this.MinorVersionField.Equals(value) != true)) {
                    this.MinorVersionField = value;
                    this.RaisePropertyChanged("MinorVersion");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int NumberOfActivationsPerLicense {
            get {
                return this.NumberOfActivationsPerLicenseField;
            }
            set {
                if ((this.NumberOfActivationsPerLicenseField.Equals(value) != true)) {
                    this.NumberOfActivationsPerLicenseField = value;
                    this.RaisePropertyChanged("NumberOfActivationsPerLicense");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductName {
            get {
                return this.ProductNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ProductNameField, value) != true)) {
                    this.ProductNameField = value;
                    this.RaisePropertyChanged("ProductName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long ProductTypeId {
            get {
                return this.ProductTypeIdField;
            }
            set {
                if ((this.ProductTypeIdField.Equals(value) != true)) {
                    this.ProductTypeIdField = value;
                    this.RaisePropertyChanged("ProductTypeId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PurchaseUrl {
            get {
                return this.PurchaseUrlField;
            }
            set {
                if ((object.ReferenceEquals(this.PurchaseUrlField, value) != true)) {
                    this.PurchaseUrlField = value;
                    this.RaisePropertyChanged("PurchaseUrl");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ReleasedDate {
            get {
                return this.ReleasedDateField;
            }
            set {
                if ((this.ReleasedDateField.Equals(value) != true)) {
                    this.ReleasedDateField = value;
                    this.RaisePropertyChanged("ReleasedDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SetExpirationOnDateOfPurchase {
            get {
                return this.SetExpirationOnDateOfPurchaseField;
            }
            set {
                if ((this.SetExpirationOnDateOfPurchaseField.Equals(value) != true)) {
                    this.SetExpirationOnDateOfPurchaseField = value;
                    this.RaisePropertyChanged("SetExpirationOnDateOfPurchase");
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
}
