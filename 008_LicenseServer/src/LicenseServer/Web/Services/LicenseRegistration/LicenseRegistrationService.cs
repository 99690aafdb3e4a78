namespace LicenseServer.Web.Services.LicenseRegistration {


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="DataCenterLicense", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.Database.Model")]
    internal class DataCenterLicense : Audit {
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<int> CPUSocketsField;
        
        [System.Runtime.Serialization.OptionalField()]
        private long DataCenterLicenseIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<int> DataStorageInGBField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<System.DateTime> ExpirationDateField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<int> HypervisorHostsField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool NotForResaleField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<int> PhysicalServersField;
        
        [System.Runtime.Serialization.OptionalField()]
        private Tenant SecuredByTenantField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<long> SecuredByTenantIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<int> VirtualServersField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<int> WorkstationsField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> CPUSockets {
            get {
                return this.CPUSocketsField;
            }
            set {
                if ((this.CPUSocketsField.Equals(value) != true)) {
                    this.CPUSocketsField = value;
                    this.RaisePropertyChanged("CPUSockets");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long DataCenterLicenseId {
            get {
                return this.DataCenterLicenseIdField;
            }
            set {
                if ((this.DataCenterLicenseIdField.Equals(value) != true)) {
                    this.DataCenterLicenseIdField = value;
                    this.RaisePropertyChanged("DataCenterLicenseId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> DataStorageInGB {
            get {
                return this.DataStorageInGBField;
            }
            set {
                if ((this.DataStorageInGBField.Equals(value) != true)) {
                    this.DataStorageInGBField = value;
                    this.RaisePropertyChanged("DataStorageInGB");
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
        public System.Nullable<int> HypervisorHosts {
            get {
                return this.HypervisorHostsField;
            }
            set {
                if ((this.HypervisorHostsField.Equals(value) != true)) {
                    this.HypervisorHostsField = value;
                    this.RaisePropertyChanged("HypervisorHosts");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool NotForResale {
            get {
                return this.NotForResaleField;
            }
            set {
                if ((this.NotForResaleField.Equals(value) != true)) {
                    this.NotForResaleField = value;
                    this.RaisePropertyChanged("NotForResale");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> PhysicalServers {
            get {
                return this.PhysicalServersField;
            }
            set {
                if ((this.PhysicalServersField.Equals(value) != true)) {
                    this.PhysicalServersField = value;
                    this.RaisePropertyChanged("PhysicalServers");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Tenant SecuredByTenant {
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
        public System.Nullable<int> VirtualServers {
            get {
                return this.VirtualServersField;
            }
            set {
                if ((this.VirtualServersField.Equals(value) != true)) {
                    this.VirtualServersField = value;
                    this.RaisePropertyChanged("VirtualServers");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> Workstations {
            get {
                return this.WorkstationsField;
            }
            set {
                if ((this.WorkstationsField.Equals(value) != true)) {
                    this.WorkstationsField = value;
                    this.RaisePropertyChanged("Workstations");
                }
            }
        }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Tenant", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.Database.Model")]
    internal class Tenant : Audit {
        
        [System.Runtime.Serialization.OptionalField()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalField()]
        private long TenantIdField;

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
        public long TenantId {
            get {
                return this.TenantIdField;
            }
            set {
                if ((this.TenantIdField.Equals(value) != true)) {
                    this.TenantIdField = value;
                    this.RaisePropertyChanged("TenantId");
                }
            }
        }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="OrphanCleverbridgeSubscriptionLicense", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.Database.Model")]
    internal class OrphanCleverbridgeSubscriptionLicense : Audit {
        
        [System.Runtime.Serialization.OptionalField()]
        private License LicenseField;
        
        [System.Runtime.Serialization.OptionalField()]
        private long LicenseIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private long OrphanCleverbridgeSubscriptionLicenseIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private Tenant SecuredByTenantField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<long> SecuredByTenantIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string SubscriptionIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public License License {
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
        public long OrphanCleverbridgeSubscriptionLicenseId {
            get {
                return this.OrphanCleverbridgeSubscriptionLicenseIdField;
            }
            set {
                if ((this.OrphanCleverbridgeSubscriptionLicenseIdField.Equals(value) != true)) {
                    this.OrphanCleverbridgeSubscriptionLicenseIdField = value;
                    this.RaisePropertyChanged("OrphanCleverbridgeSubscriptionLicenseId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Tenant SecuredByTenant {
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


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="StorageClientLicense", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.Database.Model")]
    internal class StorageClientLicense : Audit {
        
        [System.Runtime.Serialization.OptionalField()]
        private bool BackupField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool CopyField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool DisableUsageTrackingField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool DisasterRecoveryField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool EmbeddedField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool ExchangeField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool ExchangeSingleMailboxRestoreField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int ExchangeSingleMailboxRestoreNumberOfMailboxesField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<System.DateTime> ExpirationDateField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int ExpirationDaysField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int ExpirationMonthsField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int ExpirationYearsField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool InternetField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool LocalBackupField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool MagneticDiskField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool NetworkDevicesField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool LormeMexWEBField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool OpticalField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool RemovableDevicesField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool SQLField;
        
        [System.Runtime.Serialization.OptionalField()]
        private Tenant SecuredByTenantField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<long> SecuredByTenantIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool ServerOSField;
        
        [System.Runtime.Serialization.OptionalField()]
        private long StorageClientLicenseIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private StorageClientLicenseType StorageClientLicenseTypeField;
        
        [System.Runtime.Serialization.OptionalField()]
        private long StorageClientLicenseTypeIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private StorageClientOEM StorageClientOEMField;
        
        [System.Runtime.Serialization.OptionalField()]
        private long StorageClientOEMIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<int> StorageServerDataStorageInGBField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool TapeField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool VMwarePluginField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool VirtualMachineReplicationField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool VirtualMachineSingleFileRestoreField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Backup {
            get {
                return this.BackupField;
            }
            set {
                if ((this.BackupField.Equals(value) != true)) {
                    this.BackupField = value;
                    this.RaisePropertyChanged("Backup");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Copy {
            get {
                return this.CopyField;
            }
            set {
                if ((this.CopyField.Equals(value) != true)) {
                    this.CopyField = value;
                    this.RaisePropertyChanged("Copy");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DisableUsageTracking {
            get {
                return this.DisableUsageTrackingField;
            }
            set {
                if ((this.DisableUsageTrackingField.Equals(value) != true)) {
                    this.DisableUsageTrackingField = value;
                    this.RaisePropertyChanged("DisableUsageTracking");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DisasterRecovery {
            get {
                return this.DisasterRecoveryField;
            }
            set {
                if ((this.DisasterRecoveryField.Equals(value) != true)) {
                    this.DisasterRecoveryField = value;
                    this.RaisePropertyChanged("DisasterRecovery");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Embedded {
            get {
                return this.EmbeddedField;
            }
            set {
                if ((this.EmbeddedField.Equals(value) != true)) {
                    this.EmbeddedField = value;
                    this.RaisePropertyChanged("Embedded");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Exchange {
            get {
                return this.ExchangeField;
            }
            set {
                if ((this.ExchangeField.Equals(value) != true)) {
                    this.ExchangeField = value;
                    this.RaisePropertyChanged("Exchange");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ExchangeSingleMailboxRestore {
            get {
                return this.ExchangeSingleMailboxRestoreField;
            }
            set {
                if ((this.ExchangeSingleMailboxRestoreField.Equals(value) != true)) {
                    this.ExchangeSingleMailboxRestoreField = value;
                    this.RaisePropertyChanged("ExchangeSingleMailboxRestore");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ExchangeSingleMailboxRestoreNumberOfMailboxes {
            get {
                return this.ExchangeSingleMailboxRestoreNumberOfMailboxesField;
            }
            set {
                if ((this.ExchangeSingleMailboxRestoreNumberOfMailboxesField.Equals(value) != true)) {
                    this.ExchangeSingleMailboxRestoreNumberOfMailboxesField = value;
                    this.RaisePropertyChanged("ExchangeSingleMailboxRestoreNumberOfMailboxes");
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
        public bool Internet {
            get {
                return this.InternetField;
            }
            set {
                if ((this.InternetField.Equals(value) != true)) {
                    this.InternetField = value;
                    this.RaisePropertyChanged("Internet");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool LocalBackup {
            get {
                return this.LocalBackupField;
            }
            set {
                if ((this.LocalBackupField.Equals(value) != true)) {
                    this.LocalBackupField = value;
                    this.RaisePropertyChanged("LocalBackup");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MagneticDisk {
            get {
                return this.MagneticDiskField;
            }
            set {
                if ((this.MagneticDiskField.Equals(value) != true)) {
                    this.MagneticDiskField = value;
                    this.RaisePropertyChanged("MagneticDisk");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool NetworkDevices {
            get {
                return this.NetworkDevicesField;
            }
            set {
                if ((this.NetworkDevicesField.Equals(value) != true)) {
                    this.NetworkDevicesField = value;
                    this.RaisePropertyChanged("NetworkDevices");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool LormeMexWEB {
            get {
                return this.LormeMexWEBField;
            }
            set {
                if ((this.LormeMexWEBField.Equals(value) != true)) {
                    this.LormeMexWEBField = value;
                    this.RaisePropertyChanged("LormeMexWEB");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Optical {
            get {
                return this.OpticalField;
            }
            set {
                if ((this.OpticalField.Equals(value) != true)) {
                    this.OpticalField = value;
                    this.RaisePropertyChanged("Optical");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RemovableDevices {
            get {
                return this.RemovableDevicesField;
            }
            set {
                if ((this.RemovableDevicesField.Equals(value) != true)) {
                    this.RemovableDevicesField = value;
                    this.RaisePropertyChanged("RemovableDevices");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SQL {
            get {
                return this.SQLField;
            }
            set {
                if ((this.SQLField.Equals(value) != true)) {
                    this.SQLField = value;
                    this.RaisePropertyChanged("SQL");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Tenant SecuredByTenant {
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
        public bool ServerOS {
            get {
                return this.ServerOSField;
            }
            set {
                if ((this.ServerOSField.Equals(value) != true)) {
                    this.ServerOSField = value;
                    this.RaisePropertyChanged("ServerOS");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long StorageClientLicenseId {
            get {
                return this.StorageClientLicenseIdField;
            }
            set {
                if ((this.StorageClientLicenseIdField.Equals(value) != true)) {
                    this.StorageClientLicenseIdField = value;
                    this.RaisePropertyChanged("StorageClientLicenseId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public StorageClientLicenseType StorageClientLicenseType {
            get {
                return this.StorageClientLicenseTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.StorageClientLicenseTypeField, value) != true)) {
                    this.StorageClientLicenseTypeField = value;
                    this.RaisePropertyChanged("StorageClientLicenseType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long StorageClientLicenseTypeId {
            get {
                return this.StorageClientLicenseTypeIdField;
            }
            set {
                if ((this.StorageClientLicenseTypeIdField.Equals(value) != true)) {
                    this.StorageClientLicenseTypeIdField = value;
                    this.RaisePropertyChanged("StorageClientLicenseTypeId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public StorageClientOEM StorageClientOEM {
            get {
                return this.StorageClientOEMField;
            }
            set {
                if ((object.ReferenceEquals(this.StorageClientOEMField, value) != true)) {
                    this.StorageClientOEMField = value;
                    this.RaisePropertyChanged("StorageClientOEM");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long StorageClientOEMId {
            get {
                return this.StorageClientOEMIdField;
            }
            set {
                if ((this.StorageClientOEMIdField.Equals(value) != true)) {
                    this.StorageClientOEMIdField = value;
                    this.RaisePropertyChanged("StorageClientOEMId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> StorageServerDataStorageInGB {
            get {
                return this.StorageServerDataStorageInGBField;
            }
            set {
                if ((this.StorageServerDataStorageInGBField.Equals(value) != true)) {
                    this.StorageServerDataStorageInGBField = value;
                    this.RaisePropertyChanged("StorageServerDataStorageInGB");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Tape {
            get {
                return this.TapeField;
            }
            set {
                if ((this.TapeField.Equals(value) != true)) {
                    this.TapeField = value;
                    this.RaisePropertyChanged("Tape");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool VMwarePlugin {
            get {
                return this.VMwarePluginField;
            }
            set {
                if ((this.VMwarePluginField.Equals(value) != true)) {
                    this.VMwarePluginField = value;
                    this.RaisePropertyChanged("VMwarePlugin");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool VirtualMachineReplication {
            get {
                return this.VirtualMachineReplicationField;
            }
            set {
                if ((this.VirtualMachineReplicationField.Equals(value) != true)) {
                    this.VirtualMachineReplicationField = value;
                    this.RaisePropertyChanged("VirtualMachineReplication");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool VirtualMachineSingleFileRestore {
            get {
                return this.VirtualMachineSingleFileRestoreField;
            }
            set {
                if ((this.VirtualMachineSingleFileRestoreField.Equals(value) != true)) {
                    this.VirtualMachineSingleFileRestoreField = value;
                    this.RaisePropertyChanged("VirtualMachineSingleFileRestore");
                }
            }
        }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="StorageClientLicenseType", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.Database.Model")]
    internal class StorageClientLicenseType : Audit {
        
        [System.Runtime.Serialization.OptionalField()]
        private string DisplayNameField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int LicenseTypeField;
        
        [System.Runtime.Serialization.OptionalField()]
        private long StorageClientLicenseTypeIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private StorageClientOEM StorageClientOEMField;
        
        [System.Runtime.Serialization.OptionalField()]
        private long StorageClientOEMIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DisplayName {
            get {
                return this.DisplayNameField;
            }
            set {
                if ((object.ReferenceEquals(this.DisplayNameField, value) != true)) {
                    this.DisplayNameField = value;
                    this.RaisePropertyChanged("DisplayName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LicenseType {
            get {
                return this.LicenseTypeField;
            }
            set {
                if ((this.LicenseTypeField.Equals(value) != true)) {
                    this.LicenseTypeField = value;
                    this.RaisePropertyChanged("LicenseType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long StorageClientLicenseTypeId {
            get {
                return this.StorageClientLicenseTypeIdField;
            }
            set {
                if ((this.StorageClientLicenseTypeIdField.Equals(value) != true)) {
                    this.StorageClientLicenseTypeIdField = value;
                    this.RaisePropertyChanged("StorageClientLicenseTypeId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public StorageClientOEM StorageClientOEM {
            get {
                return this.StorageClientOEMField;
            }
            set {
                if ((object.ReferenceEquals(this.StorageClientOEMField, value) != true)) {
                    this.StorageClientOEMField = value;
                    this.RaisePropertyChanged("StorageClientOEM");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long StorageClientOEMId {
            get {
                return this.StorageClientOEMIdField;
            }
            set {
                if ((this.StorageClientOEMIdField.Equals(value) != true)) {
                    this.StorageClientOEMIdField = value;
                    this.RaisePropertyChanged("StorageClientOEMId");
                }
            }
        }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="StorageClientOEM", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.Database.Model")]
    internal class StorageClientOEM : Audit {
        
        [System.Runtime.Serialization.OptionalField()]
        private string DisplayNameField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int OEMIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private long StorageClientOEMIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DisplayName {
            get {
                return this.DisplayNameField;
            }
            set {
                if ((object.ReferenceEquals(this.DisplayNameField, value) != true)) {
                    this.DisplayNameField = value;
                    this.RaisePropertyChanged("DisplayName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int OEMId {
            get {
                return this.OEMIdField;
            }
            set {
                if ((this.OEMIdField.Equals(value) != true)) {
                    this.OEMIdField = value;
                    this.RaisePropertyChanged("OEMId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long StorageClientOEMId {
            get {
                return this.StorageClientOEMIdField;
            }
            set {
                if ((this.StorageClientOEMIdField.Equals(value) != true)) {
                    this.StorageClientOEMIdField = value;
                    this.RaisePropertyChanged("StorageClientOEMId");
                }
            }
        }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="StorageClientLicenseChangeLog", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.Database.Model")]
    internal class StorageClientLicenseChangeLog : Audit {
        
        [System.Runtime.Serialization.OptionalField()]
        private System.DateTime ChangedDateField;
        
        [System.Runtime.Serialization.OptionalField()]
        private License LicenseField;
        
        [System.Runtime.Serialization.OptionalField()]
        private long LicenseIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string LicenseKeyField;
        
        [System.Runtime.Serialization.OptionalField()]
        private StorageClientLicense StorageClientLicenseField;
        
        [System.Runtime.Serialization.OptionalField()]
        private long StorageClientLicenseChangeLogIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private long StorageClientLicenseIdField;
        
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
        public License License {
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
        public StorageClientLicense StorageClientLicense {
            get {
                return this.StorageClientLicenseField;
            }
            set {
                if ((object.ReferenceEquals(this.StorageClientLicenseField, value) != true)) {
                    this.StorageClientLicenseField = value;
                    this.RaisePropertyChanged("StorageClientLicense");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long StorageClientLicenseChangeLogId {
            get {
                return this.StorageClientLicenseChangeLogIdField;
            }
            set {
                if ((this.StorageClientLicenseChangeLogIdField.Equals(value) != true)) {
                    this.StorageClientLicenseChangeLogIdField = value;
                    this.RaisePropertyChanged("StorageClientLicenseChangeLogId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long StorageClientLicenseId {
            get {
                return this.StorageClientLicenseIdField;
            }
            set {
                if ((this.StorageClientLicenseIdField.Equals(value) != true)) {
                    this.StorageClientLicenseIdField = value;
                    this.RaisePropertyChanged("StorageClientLicenseId");
                }
            }
        }
    }
}
