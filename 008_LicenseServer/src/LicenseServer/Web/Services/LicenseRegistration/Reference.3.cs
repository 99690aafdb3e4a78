namespace LicenseServer.Web.Services.LicenseRegistration {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="BaseSupportSubscription", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.Database.Model")]
    [System.SerializableAttribute()]
    internal partial class BaseSupportSubscription : Audit {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ActivateOnDateOfPurchaseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ArchitectureField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long BaseSupportSubscriptionIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool DataRestoreField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool DefaultField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EmailField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ExpirationDaysField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ExpirationMonthsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ExpirationYearsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool InstallationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int InstallationExpirationDaysField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumberOfIncidentsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumberOfLicensesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool OnlineField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool PhoneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool RemoteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool RenewOnDateOfPurchaseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private SupportType SupportTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SupportTypeIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool UnlimitedIncidentsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool UpgradeInstallationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ValidatePurchaseEligibilityWindow ValidatePurchaseEligibilityWindowField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> ValidatePurchaseEligibilityWindowIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ActivateOnDateOfPurchase {
            get {
                return this.ActivateOnDateOfPurchaseField;
            }
            set {
                if ((this.ActivateOnDateOfPurchaseField.Equals(value) != true)) {
                    this.ActivateOnDateOfPurchaseField = value;
                    this.RaisePropertyChanged("ActivateOnDateOfPurchase");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Architecture {
            get {
                return this.ArchitectureField;
            }
            set {
                if ((this.ArchitectureField.Equals(value) != true)) {
                    this.ArchitectureField = value;
                    this.RaisePropertyChanged("Architecture");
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DataRestore {
            get {
                return this.DataRestoreField;
            }
            set {
                if ((this.DataRestoreField.Equals(value) != true)) {
                    this.DataRestoreField = value;
                    this.RaisePropertyChanged("DataRestore");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Default {
            get {
                return this.DefaultField;
            }
            set {
                if ((this.DefaultField.Equals(value) != true)) {
                    this.DefaultField = value;
                    this.RaisePropertyChanged("Default");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Email {
            get {
                return this.EmailField;
            }
            set {
                if ((this.EmailField.Equals(value) != true)) {
                    this.EmailField = value;
                    this.RaisePropertyChanged("Email");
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
        public bool Installation {
            get {
                return this.InstallationField;
            }
            set {
                if ((this.InstallationField.Equals(value) != true)) {
                    this.InstallationField = value;
                    this.RaisePropertyChanged("Installation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int InstallationExpirationDays {
            get {
                return this.InstallationExpirationDaysField;
            }
            set {
                if ((this.InstallationExpirationDaysField.Equals(value) != true)) {
                    this.InstallationExpirationDaysField = value;
                    this.RaisePropertyChanged("InstallationExpirationDays");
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
        public int NumberOfIncidents {
            get {
                return this.NumberOfIncidentsField;
            }
            set {
                if ((this.NumberOfIncidentsField.Equals(value) != true)) {
                    this.NumberOfIncidentsField = value;
                    this.RaisePropertyChanged("NumberOfIncidents");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int NumberOfLicenses {
            get {
                return this.NumberOfLicensesField;
            }
            set {
                if ((this.NumberOfLicensesField.Equals(value) != true)) {
                    this.NumberOfLicensesField = value;
                    this.RaisePropertyChanged("NumberOfLicenses");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Online {
            get {
                return this.OnlineField;
            }
            set {
                if ((this.OnlineField.Equals(value) != true)) {
                    this.OnlineField = value;
                    this.RaisePropertyChanged("Online");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Phone {
            get {
                return this.PhoneField;
            }
            set {
                if ((this.PhoneField.Equals(value) != true)) {
                    this.PhoneField = value;
                    this.RaisePropertyChanged("Phone");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Remote {
            get {
                return this.RemoteField;
            }
            set {
                if ((this.RemoteField.Equals(value) != true)) {
                    this.RemoteField = value;
                    this.RaisePropertyChanged("Remote");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RenewOnDateOfPurchase {
            get {
                return this.RenewOnDateOfPurchaseField;
            }
            set {
                if ((this.RenewOnDateOfPurchaseField.Equals(value) != true)) {
                    this.RenewOnDateOfPurchaseField = value;
                    this.RaisePropertyChanged("RenewOnDateOfPurchase");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SupportType SupportType {
            get {
                return this.SupportTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.SupportTypeField, value) != true)) {
                    this.SupportTypeField = value;
                    this.RaisePropertyChanged("SupportType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SupportTypeId {
            get {
                return this.SupportTypeIdField;
            }
            set {
                if ((object.ReferenceEquals(this.SupportTypeIdField, value) != true)) {
                    this.SupportTypeIdField = value;
                    this.RaisePropertyChanged("SupportTypeId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool UnlimitedIncidents {
            get {
                return this.UnlimitedIncidentsField;
            }
            set {
                if ((this.UnlimitedIncidentsField.Equals(value) != true)) {
                    this.UnlimitedIncidentsField = value;
                    this.RaisePropertyChanged("UnlimitedIncidents");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool UpgradeInstallation {
            get {
                return this.UpgradeInstallationField;
            }
            set {
                if ((this.UpgradeInstallationField.Equals(value) != true)) {
                    this.UpgradeInstallationField = value;
                    this.RaisePropertyChanged("UpgradeInstallation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ValidatePurchaseEligibilityWindow ValidatePurchaseEligibilityWindow {
            get {
                return this.ValidatePurchaseEligibilityWindowField;
            }
            set {
                if ((object.ReferenceEquals(this.ValidatePurchaseEligibilityWindowField, value) != true)) {
                    this.ValidatePurchaseEligibilityWindowField = value;
                    this.RaisePropertyChanged("ValidatePurchaseEligibilityWindow");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> ValidatePurchaseEligibilityWindowId {
            get {
                return this.ValidatePurchaseEligibilityWindowIdField;
            }
            set {
                if ((this.ValidatePurchaseEligibilityWindowIdField.Equals(value) != true)) {
                    this.ValidatePurchaseEligibilityWindowIdField = value;
                    this.RaisePropertyChanged("ValidatePurchaseEligibilityWindowId");
                }
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SupportType", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.Database.Model")]
    [System.SerializableAttribute()]
    internal partial class SupportType : Audit {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SupportTypeIdField;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SupportTypeId {
            get {
                return this.SupportTypeIdField;
            }
            set {
                if ((object.ReferenceEquals(this.SupportTypeIdField, value) != true)) {
                    this.SupportTypeIdField = value;
                    this.RaisePropertyChanged("SupportTypeId");
                }
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ValidatePurchaseEligibilityWindow", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.Database.Model")]
    [System.SerializableAttribute()]
    internal partial class ValidatePurchaseEligibilityWindow : Audit {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool LimitMaximumNumberOfDaysAfterActivationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool LimitMaximumNumberOfDaysAfterExpirationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool LimitMaximumNumberOfDaysBeforeExpirationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MaximumNumberOfDaysAfterActivationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MaximumNumberOfDaysAfterExpirationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MaximumNumberOfDaysBeforeExpirationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool MustBeActivatedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long ValidatePurchaseEligibilityWindowIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool LimitMaximumNumberOfDaysAfterActivation {
            get {
                return this.LimitMaximumNumberOfDaysAfterActivationField;
            }
            set {
                if ((this.LimitMaximumNumberOfDaysAfterActivationField.Equals(value) != true)) {
                    this.LimitMaximumNumberOfDaysAfterActivationField = value;
                    this.RaisePropertyChanged("LimitMaximumNumberOfDaysAfterActivation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool LimitMaximumNumberOfDaysAfterExpiration {
            get {
                return this.LimitMaximumNumberOfDaysAfterExpirationField;
            }
            set {
                if ((this.LimitMaximumNumberOfDaysAfterExpirationField.Equals(value) != true)) {
                    this.LimitMaximumNumberOfDaysAfterExpirationField = value;
                    this.RaisePropertyChanged("LimitMaximumNumberOfDaysAfterExpiration");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool LimitMaximumNumberOfDaysBeforeExpiration {
            get {
                return this.LimitMaximumNumberOfDaysBeforeExpirationField;
            }
            set {
                if ((this.LimitMaximumNumberOfDaysBeforeExpirationField.Equals(value) != true)) {
                    this.LimitMaximumNumberOfDaysBeforeExpirationField = value;
                    this.RaisePropertyChanged("LimitMaximumNumberOfDaysBeforeExpiration");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MaximumNumberOfDaysAfterActivation {
            get {
                return this.MaximumNumberOfDaysAfterActivationField;
            }
            set {
                if ((this.MaximumNumberOfDaysAfterActivationField.Equals(value) != true)) {
                    this.MaximumNumberOfDaysAfterActivationField = value;
                    this.RaisePropertyChanged("MaximumNumberOfDaysAfterActivation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MaximumNumberOfDaysAfterExpiration {
            get {
                return this.MaximumNumberOfDaysAfterExpirationField;
            }
            set {
                if ((this.MaximumNumberOfDaysAfterExpirationField.Equals(value) != true)) {
                    this.MaximumNumberOfDaysAfterExpirationField = value;
                    this.RaisePropertyChanged("MaximumNumberOfDaysAfterExpiration");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MaximumNumberOfDaysBeforeExpiration {
            get {
                return this.MaximumNumberOfDaysBeforeExpirationField;
            }
            set {
                if ((this.MaximumNumberOfDaysBeforeExpirationField.Equals(value) != true)) {
                    this.MaximumNumberOfDaysBeforeExpirationField = value;
                    this.RaisePropertyChanged("MaximumNumberOfDaysBeforeExpiration");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MustBeActivated {
            get {
                return this.MustBeActivatedField;
            }
            set {
                if ((this.MustBeActivatedField.Equals(value) != true)) {
                    this.MustBeActivatedField = value;
                    this.RaisePropertyChanged("MustBeActivated");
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
        public long ValidatePurchaseEligibilityWindowId {
            get {
                return this.ValidatePurchaseEligibilityWindowIdField;
            }
            set {
                if ((this.ValidatePurchaseEligibilityWindowIdField.Equals(value) != true)) {
                    this.ValidatePurchaseEligibilityWindowIdField = value;
                    this.RaisePropertyChanged("ValidatePurchaseEligibilityWindowId");
                }
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="BaseProductBaseUpgradeSubscription", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.Database.Model")]
    [System.SerializableAttribute()]
    internal partial class BaseProductBaseUpgradeSubscription : Audit {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BaseProduct BaseProductField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long BaseProductBaseUpgradeSubscriptionIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long BaseProductIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BaseUpgradeSubscription BaseUpgradeSubscriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long BaseUpgradeSubscriptionIdField;
        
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
        public long BaseProductBaseUpgradeSubscriptionId {
            get {
                return this.BaseProductBaseUpgradeSubscriptionIdField;
            }
            set {
                if ((this.BaseProductBaseUpgradeSubscriptionIdField.Equals(value) != true)) {
                    this.BaseProductBaseUpgradeSubscriptionIdField = value;
                    this.RaisePropertyChanged("BaseProductBaseUpgradeSubscriptionId");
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
        public BaseUpgradeSubscription BaseUpgradeSubscription {
            get {
                return this.BaseUpgradeSubscriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.BaseUpgradeSubscriptionField, value) != true)) {
                    this.BaseUpgradeSubscriptionField = value;
                    this.RaisePropertyChanged("BaseUpgradeSubscription");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long BaseUpgradeSubscriptionId {
            get {
                return this.BaseUpgradeSubscriptionIdField;
            }
            set {
                if ((this.BaseUpgradeSubscriptionIdField.Equals(value) != true)) {
                    this.BaseUpgradeSubscriptionIdField = value;
                    this.RaisePropertyChanged("BaseUpgradeSubscriptionId");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="BaseUpgradeSubscription", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.Database.Model")]
    [System.SerializableAttribute()]
    internal partial class BaseUpgradeSubscription : Audit {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ActivateOnDateOfPurchaseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long BaseUpgradeSubscriptionIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool DefaultField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ExpirationDaysField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ExpirationMonthsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ExpirationYearsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumberOfLicensesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool RenewOnDateOfPurchaseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ValidatePurchaseEligibilityWindow ValidatePurchaseEligibilityWindowField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> ValidatePurchaseEligibilityWindowIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ActivateOnDateOfPurchase {
            get {
                return this.ActivateOnDateOfPurchaseField;
            }
            set {
                if ((this.ActivateOnDateOfPurchaseField.Equals(value) != true)) {
                    this.ActivateOnDateOfPurchaseField = value;
                    this.RaisePropertyChanged("ActivateOnDateOfPurchase");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long BaseUpgradeSubscriptionId {
            get {
                return this.BaseUpgradeSubscriptionIdField;
            }
            set {
                if ((this.BaseUpgradeSubscriptionIdField.Equals(value) != true)) {
                    this.BaseUpgradeSubscriptionIdField = value;
                    this.RaisePropertyChanged("BaseUpgradeSubscriptionId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Default {
            get {
                return this.DefaultField;
            }
            set {
                if ((this.DefaultField.Equals(value) != true)) {
                    this.DefaultField = value;
                    this.RaisePropertyChanged("Default");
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
        public int NumberOfLicenses {
            get {
                return this.NumberOfLicensesField;
            }
            set {
                if ((this.NumberOfLicensesField.Equals(value) != true)) {
                    this.NumberOfLicensesField = value;
                    this.RaisePropertyChanged("NumberOfLicenses");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RenewOnDateOfPurchase {
            get {
                return this.RenewOnDateOfPurchaseField;
            }
            set {
                if ((this.RenewOnDateOfPurchaseField.Equals(value) != true)) {
                    this.RenewOnDateOfPurchaseField = value;
                    this.RaisePropertyChanged("RenewOnDateOfPurchase");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ValidatePurchaseEligibilityWindow ValidatePurchaseEligibilityWindow {
            get {
                return this.ValidatePurchaseEligibilityWindowField;
            }
            set {
                if ((object.ReferenceEquals(this.ValidatePurchaseEligibilityWindowField, value) != true)) {
                    this.ValidatePurchaseEligibilityWindowField = value;
                    this.RaisePropertyChanged("ValidatePurchaseEligibilityWindow");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> ValidatePurchaseEligibilityWindowId {
            get {
                return this.ValidatePurchaseEligibilityWindowIdField;
            }
            set {
                if ((this.ValidatePurchaseEligibilityWindowIdField.Equals(value) != true)) {
                    this.ValidatePurchaseEligibilityWindowIdField = value;
                    this.RaisePropertyChanged("ValidatePurchaseEligibilityWindowId");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="BaseProductType", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.Database.Model")]
    [System.SerializableAttribute()]
    internal partial class BaseProductType : Audit {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BaseProductTypeIdField;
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
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CleverbridgeSubscription", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.Database.Model")]
    [System.SerializableAttribute()]
    internal partial class CleverbridgeSubscription : Audit {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long CleverbridgeSubscriptionIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> OriginalReferenceNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long RunningNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SubscriptionIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long CleverbridgeSubscriptionId {
            get {
                return this.CleverbridgeSubscriptionIdField;
            }
            set {
                if ((this.CleverbridgeSubscriptionIdField.Equals(value) != true)) {
                    this.CleverbridgeSubscriptionIdField = value;
                    this.RaisePropertyChanged("CleverbridgeSubscriptionId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> OriginalReferenceNumber {
            get {
                return this.OriginalReferenceNumberField;
            }
            set {
                if ((this.OriginalReferenceNumberField.Equals(value) != true)) {
                    this.OriginalReferenceNumberField = value;
                    this.RaisePropertyChanged("OriginalReferenceNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long RunningNumber {
            get {
                return this.RunningNumberField;
            }
            set {
                if ((this.RunningNumberField.Equals(value) != true)) {
                    this.RunningNumberField = value;
                    this.RaisePropertyChanged("RunningNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SubscriptionId {
            get {
                return this.SubscriptionIdField;
            }
            set {
                if ((object.ReferenceEquals(this.SubscriptionIdField, value) != true)) {
                    this.SubscriptionIdField = value;
                    this.RaisePropertyChanged("SubscriptionId");
                }
            }
        }
    }
}
