namespace LicenseServer.Web.Services.LicenseRegistration {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="StorageServerLicense", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.Database.Model")]
    [System.SerializableAttribute()]
    internal class StorageServerLicense : LicenseServer.Web.Services.LicenseRegistration.Audit {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private LicenseServer.Web.Services.LicenseRegistration.License EmbeddedStorageClientLicenseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long EmbeddedStorageClientLicenseIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> ExpirationDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LicenseTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumberOfSeatsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private LicenseServer.Web.Services.LicenseRegistration.Tenant SecuredByTenantField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> SecuredByTenantIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long StorageServerLicenseIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public LicenseServer.Web.Services.LicenseRegistration.License EmbeddedStorageClientLicense {
            get {
                return this.EmbeddedStorageClientLicenseField;
            }
            set {
                if ((object.ReferenceEquals(this.EmbeddedStorageClientLicenseField, value) != true)) {
                    this.EmbeddedStorageClientLicenseField = value;
                    this.RaisePropertyChanged("EmbeddedStorageClientLicense");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long EmbeddedStorageClientLicenseId {
            get {
                return this.EmbeddedStorageClientLicenseIdField;
            }
            set {
                if ((this.EmbeddedStorageClientLicenseIdField.Equals(value) != true)) {
                    this.EmbeddedStorageClientLicenseIdField = value;
                    this.RaisePropertyChanged("EmbeddedStorageClientLicenseId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> ExpirationDate {
            get {
                return this.ExpirationDateField;
            }
            set {
                if ((this.ExpirationDateField.Equals(value) != true)) {
                    this.ExpirationDateField = value;
                    this.RaisePropertyChanged("ExpirationDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LicenseType {
            get {
                return this.LicenseTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.LicenseTypeField, value) != true)) {
                    this.LicenseTypeField = value;
                    this.RaisePropertyChanged("LicenseType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int NumberOfSeats {
            get {
                return this.NumberOfSeatsField;
            }
            set {
                if ((this.NumberOfSeatsField.Equals(value) != true)) {
                    this.NumberOfSeatsField = value;
                    this.RaisePropertyChanged("NumberOfSeats");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public LicenseServer.Web.Services.LicenseRegistration.Tenant SecuredByTenant {
            get {
                return this.SecuredByTenantField;
            }
            set {
                if ((object.ReferenceEquals(this.SecuredByTenantField, value) != true)) {
                    this.SecuredByTenantField = value;
                    this.RaisePropertyChanged("SecuredByTenant");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> SecuredByTenantId {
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
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="StorageServerLicenseChangeLog", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.Database.Model")]
    [System.SerializableAttribute()]
    internal class StorageServerLicenseChangeLog : LicenseServer.Web.Services.LicenseRegistration.Audit {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime ChangedDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private LicenseServer.Web.Services.LicenseRegistration.License LicenseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long LicenseIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LicenseKeyField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private StorageServerLicense StorageServerLicenseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long StorageServerLicenseChangeLogIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long StorageServerLicenseIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ChangedDate {
            get {
                return this.ChangedDateField;
            }
            set {
                if ((this.ChangedDateField.Equals(value) != true)) {
                    this.ChangedDateField = value;
                    this.RaisePropertyChanged("ChangedDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public LicenseServer.Web.Services.LicenseRegistration.License License {
            get {
                return this.LicenseField;
            }
            set {
                if ((object.ReferenceEquals(this.LicenseField, value) != true)) {
                    this.LicenseField = value;
                    this.RaisePropertyChanged("License");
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
        public LicenseServer.Web.Services.LicenseRegistration.StorageServerLicense StorageServerLicense {
            get {
                return this.StorageServerLicenseField;
            }
            set {
                if ((object.ReferenceEquals(this.StorageServerLicenseField, value) != true)) {
                    this.StorageServerLicenseField = value;
                    this.RaisePropertyChanged("StorageServerLicense");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long StorageServerLicenseChangeLogId {
            get {
                return this.StorageServerLicenseChangeLogIdField;
            }
            set {
                if ((this.StorageServerLicenseChangeLogIdField.Equals(value) != true)) {
                    this.StorageServerLicenseChangeLogIdField = value;
                    this.RaisePropertyChanged("StorageServerLicenseChangeLogId");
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
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SupportSubscription", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.Database.Model")]
    [System.SerializableAttribute()]
    internal class SupportSubscription : LicenseServer.Web.Services.LicenseRegistration.Audit {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> ActivationDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ArchitectureField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool DataRestoreField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> DeactivationDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool DefaultField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EmailField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> ExpirationDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ExpirationDaysField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ExpirationMonthsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ExpirationYearsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IncidentCountField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool InstallationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> InstallationExpirationDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int InstallationExpirationDaysField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private LicenseServer.Web.Services.LicenseRegistration.License LicenseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long LicenseIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MaximumNumberOfIncidentsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool OnlineField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool PhoneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool RemoteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private LicenseServer.Web.Services.LicenseRegistration.Tenant SecuredByTenantField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> SecuredByTenantIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long SupportSubscriptionIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private LicenseServer.Web.Services.LicenseRegistration.SupportType SupportTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SupportTypeIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool UnlimitedIncidentsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool UpgradeInstallationField;
        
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
        public System.Nullable<System.DateTime> ExpirationDate {
            get {
                return this.ExpirationDateField;
            }
            set {
                if ((this.ExpirationDateField.Equals(value) != true)) {
                    this.ExpirationDateField = value;
                    this.RaisePropertyChanged("ExpirationDate");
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
        public int IncidentCount {
            get {
                return this.IncidentCountField;
            }
            set {
                if ((this.IncidentCountField.Equals(value) != true)) {
                    this.IncidentCountField = value;
                    this.RaisePropertyChanged("IncidentCount");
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
        public System.Nullable<System.DateTime> InstallationExpirationDate {
            get {
                return this.InstallationExpirationDateField;
            }
            set {
                if ((this.InstallationExpirationDateField.Equals(value) != true)) {
                    this.InstallationExpirationDateField = value;
                    this.RaisePropertyChanged("InstallationExpirationDate");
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
        public LicenseServer.Web.Services.LicenseRegistration.License License {
            get {
                return this.LicenseField;
            }
            set {
                if ((object.ReferenceEquals(this.LicenseField, value) != true)) {
                    this.LicenseField = value;
                    this.RaisePropertyChanged("License");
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
        public int MaximumNumberOfIncidents {
            get {
                return this.MaximumNumberOfIncidentsField;
            }
            set {
                if ((this.MaximumNumberOfIncidentsField.Equals(value) != true)) {
                    this.MaximumNumberOfIncidentsField = value;
                    this.RaisePropertyChanged("MaximumNumberOfIncidents");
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
        public LicenseServer.Web.Services.LicenseRegistration.Tenant SecuredByTenant {
            get {
                return this.SecuredByTenantField;
            }
            set {
                if ((object.ReferenceEquals(this.SecuredByTenantField, value) != true)) {
                    this.SecuredByTenantField = value;
                    this.RaisePropertyChanged("SecuredByTenant");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> SecuredByTenantId {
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long SupportSubscriptionId {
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
        public LicenseServer.Web.Services.LicenseRegistration.SupportType SupportType {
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
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TwoCheckoutSubscription", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.Database.Model")]
    [System.SerializableAttribute()]
    internal class TwoCheckoutSubscription : LicenseServer.Web.Services.LicenseRegistration.Audit {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SubscriptionIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long TwoCheckoutSubscriptionIdField;
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long TwoCheckoutSubscriptionId {
            get {
                return this.TwoCheckoutSubscriptionIdField;
            }
            set {
                if ((this.TwoCheckoutSubscriptionIdField.Equals(value) != true)) {
                    this.TwoCheckoutSubscriptionIdField = value;
                    this.RaisePropertyChanged("TwoCheckoutSubscriptionId");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="UpgradeSubscription", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.Database.Model")]
    [System.SerializableAttribute()]
    internal class UpgradeSubscription : LicenseServer.Web.Services.LicenseRegistration.Audit {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> ActivationDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> DeactivationDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool DefaultField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> ExpirationDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ExpirationDaysField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ExpirationMonthsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ExpirationYearsField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private LicenseServer.Web.Services.LicenseRegistration.License LicenseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long LicenseIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private LicenseServer.Web.Services.LicenseRegistration.Tenant SecuredByTenantField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> SecuredByTenantIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long UpgradeSubscriptionIdField;
        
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
        public System.Nullable<System.DateTime> ExpirationDate {
            get {
                return this.ExpirationDateField;
            }
            set {
                if ((this.ExpirationDateField.Equals(value) != true)) {
                    this.ExpirationDateField = value;
                    this.RaisePropertyChanged("ExpirationDate");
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
        public LicenseServer.Web.Services.LicenseRegistration.License License {
            get {
                return this.LicenseField;
            }
            set {
                if ((object.ReferenceEquals(this.LicenseField, value) != true)) {
                    this.LicenseField = value;
                    this.RaisePropertyChanged("License");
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
        public LicenseServer.Web.Services.LicenseRegistration.Tenant SecuredByTenant {
            get {
                return this.SecuredByTenantField;
            }
            set {
                if ((object.ReferenceEquals(this.SecuredByTenantField, value) != true)) {
                    this.SecuredByTenantField = value;
                    this.RaisePropertyChanged("SecuredByTenant");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> SecuredByTenantId {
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long UpgradeSubscriptionId {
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
}
