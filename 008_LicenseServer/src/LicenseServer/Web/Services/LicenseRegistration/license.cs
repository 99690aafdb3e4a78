using System;

namespace LicenseServer.Web.Services.LicenseRegistration
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="License", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.Database.Model")]
    internal class License : Audit
    {
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<System.DateTime> ActivationDateField;

        [System.Runtime.Serialization.OptionalField()]
        private bool AllowGeneratingOfflineLicenseActivationKeyField;

        [System.Runtime.Serialization.OptionalField()]
        private BaseProduct BaseProductField;

        [System.Runtime.Serialization.OptionalField()]
        private long BaseProductIdField;

        [System.Runtime.Serialization.OptionalField()]
        private bool CanPurchaseSubscriptionOnlyProductsField;

        [System.Runtime.Serialization.OptionalField()]
        private CleverbridgeSubscription CleverbridgeSubscriptionField;

        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<long> CleverbridgeSubscriptionIdField;

        [System.Runtime.Serialization.OptionalField()]
        private CleverbridgeSubscription CleverbridgeSupportAndUpgradeSubscriptionField;

        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<long> CleverbridgeSupportAndUpgradeSubscriptionIdField;

        [System.Runtime.Serialization.OptionalField()]
        private string CreatedByField;

        [System.Runtime.Serialization.OptionalField()]
        private System.DateTime CreationDateField;

        [System.Runtime.Serialization.OptionalField()]
        private DataCenterLicense DataCenterLicenseField;

        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<long> DataCenterLicenseIdField;

        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<System.DateTime> DeactivationDateField;

        [System.Runtime.Serialization.OptionalField()]
        private string EmailAddressField;

        [System.Runtime.Serialization.OptionalField()]
        private bool EnabledField;

        [System.Runtime.Serialization.OptionalField()]
        private int EvaluationDaysField;

        [System.Runtime.Serialization.OptionalField()]
        private int ExpirationDaysField;

        [System.Runtime.Serialization.OptionalField()]
        private int ExpirationMonthsField;

        [System.Runtime.Serialization.OptionalField()]
        private int ExpirationYearsField;

        [System.Runtime.Serialization.OptionalField()]
        private bool HasExpirationField;

        [System.Runtime.Serialization.OptionalField()]
        private bool IsEvaluationField;

        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<System.DateTime> LastActivationDateField;

        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<int> LatestQualifiedMajorVersionField;

        [System.Runtime.Serialization.OptionalField()]
        private long LicenseIdField;

        [System.Runtime.Serialization.OptionalField()]
        private string LicenseKeyField;

        [System.Runtime.Serialization.OptionalField()]
        private int MaximumNumberOfActivationsField;

        [System.Runtime.Serialization.OptionalField()]
        private long NumberOfUniqueActivationsField;

        [System.Runtime.Serialization.OptionalField()]
        private OrphanCleverbridgeSubscriptionLicense[] OrphanCleverbridgeSubscriptionLicensesField;

        [System.Runtime.Serialization.OptionalField()]
        private string ProductNameField;

        [System.Runtime.Serialization.OptionalField()]
        private Tenant SecuredByTenantField;

        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<long> SecuredByTenantIdField;

        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<int> SeedNumberField;

        [System.Runtime.Serialization.OptionalField()]
        private bool SetExpirationOnDateOfPurchaseField;

        [System.Runtime.Serialization.OptionalField()]
        private StorageClientLicense StorageClientLicenseField;

        [System.Runtime.Serialization.OptionalField()]
        private StorageClientLicenseChangeLog[] StorageClientLicenseChangeLogsField;

        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<long> StorageClientLicenseIdField;

        [System.Runtime.Serialization.OptionalField()]
        private StorageServerLicense StorageServerLicenseField;

        [System.Runtime.Serialization.OptionalField()]
        private StorageServerLicenseChangeLog[] StorageServerLicenseChangeLogsField;

        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<long> StorageServerLicenseIdField;

        [System.Runtime.Serialization.OptionalField()]
        private bool SubscriptionField;

        [System.Runtime.Serialization.OptionalField()]
        private SupportSubscription[] SupportSubscriptionsField;

        [System.Runtime.Serialization.OptionalField()]
        private TwoCheckoutSubscription TwoCheckoutSubscriptionField;

        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<long> TwoCheckoutSubscriptionIdField;

        [System.Runtime.Serialization.OptionalField()]
        private TwoCheckoutSubscription TwoCheckoutSupportAndUpgradeSubscriptionField;

        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<long> TwoCheckoutSupportAndUpgradeSubscriptionIdField;

        [System.Runtime.Serialization.OptionalField()]
        private bool UnlimitedActivationsField;

        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<int> UpgradeSubscriptionDaysRemainingField;

        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<System.DateTime> UpgradeSubscriptionExpirationDateField;

        [System.Runtime.Serialization.OptionalField()]
        private UpgradeSubscription[] UpgradeSubscriptionsField;

        [System.Runtime.Serialization.OptionalField()]
        private bool UseCleverbridgeSubscriptionNextBillingDateAsLicenseExpirationDateField;

        [System.Runtime.Serialization.OptionalField()]
        private bool UseCleverbridgeSupportAndUpgradeSubscriptionNextBillingDateAsLicenseUpgradeSubscriptionExpirationDateField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> ActivationDate
        {
            get
            {
                return this.ActivationDateField;
            }
            set
            {
                if ((this.ActivationDateField.Equals(value) != true))
                {
                    this.ActivationDateField = value;
                    this.RaisePropertyChanged("ActivationDate");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AllowGeneratingOfflineLicenseActivationKey
        {
            get
            {
                return this.AllowGeneratingOfflineLicenseActivationKeyField;
            }
            set
            {
                if ((this.AllowGeneratingOfflineLicenseActivationKeyField.Equals(value) != true))
                {
                    this.AllowGeneratingOfflineLicenseActivationKeyField = value;
                    this.RaisePropertyChanged("AllowGeneratingOfflineLicenseActivationKey");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public BaseProduct BaseProduct
        {
            get
            {
                return this.BaseProductField;
            }
            set
            {
                if ((object.ReferenceEquals(this.BaseProductField, value) != true))
                {
                    this.BaseProductField = value;
                    this.RaisePropertyChanged("BaseProduct");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public long BaseProductId
        {
            get
            {
                return this.BaseProductIdField;
            }
            set
            {
                if ((this.BaseProductIdField.Equals(value) != true))
                {
                    this.BaseProductIdField = value;
                    this.RaisePropertyChanged("BaseProductId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CanPurchaseSubscriptionOnlyProducts
        {
            get
            {
                return this.CanPurchaseSubscriptionOnlyProductsField;
            }
            set
            {
                if ((this.CanPurchaseSubscriptionOnlyProductsField.Equals(value) != true))
                {
                    this.CanPurchaseSubscriptionOnlyProductsField = value;
                    this.RaisePropertyChanged("CanPurchaseSubscriptionOnlyProducts");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public CleverbridgeSubscription CleverbridgeSubscription
        {
            get
            {
                return this.CleverbridgeSubscriptionField;
            }
            set
            {
                if ((object.ReferenceEquals(this.CleverbridgeSubscriptionField, value) != true))
                {
                    this.CleverbridgeSubscriptionField = value;
                    this.RaisePropertyChanged("CleverbridgeSubscription");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> CleverbridgeSubscriptionId
        {
            get
            {
                return this.CleverbridgeSubscriptionIdField;
            }
            set
            {
                if ((this.CleverbridgeSubscriptionIdField.Equals(value) != true))
                {
                    this.CleverbridgeSubscriptionIdField = value;
                    this.RaisePropertyChanged("CleverbridgeSubscriptionId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public CleverbridgeSubscription CleverbridgeSupportAndUpgradeSubscription
        {
            get
            {
                return this.CleverbridgeSupportAndUpgradeSubscriptionField;
            }
            set
            {
                if ((object.ReferenceEquals(this.CleverbridgeSupportAndUpgradeSubscriptionField, value) != true))
                {
                    this.CleverbridgeSupportAndUpgradeSubscriptionField = value;
                    this.RaisePropertyChanged("CleverbridgeSupportAndUpgradeSubscription");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> CleverbridgeSupportAndUpgradeSubscriptionId
        {
            get
            {
                return this.CleverbridgeSupportAndUpgradeSubscriptionIdField;
            }
            set
            {
                if ((this.CleverbridgeSupportAndUpgradeSubscriptionIdField.Equals(value) != true))
                {
                    this.CleverbridgeSupportAndUpgradeSubscriptionIdField = value;
                    this.RaisePropertyChanged("CleverbridgeSupportAndUpgradeSubscriptionId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CreatedBy
        {
            get
            {
                return this.CreatedByField;
            }
            set
            {
                if ((object.ReferenceEquals(this.CreatedByField, value) != true))
                {
                    this.CreatedByField = value;
                    this.RaisePropertyChanged("CreatedBy");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime CreationDate
        {
            get
            {
                return this.CreationDateField;
            }
            set
            {
                if ((this.CreationDateField.Equals(value) != true))
                {
                    this.CreationDateField = value;
                    this.RaisePropertyChanged("CreationDate");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public DataCenterLicense DataCenterLicense
        {
            get
            {
                return this.DataCenterLicenseField;
            }
            set
            {
                if ((object.ReferenceEquals(this.DataCenterLicenseField, value) != true))
                {
                    this.DataCenterLicenseField = value;
                    this.RaisePropertyChanged("DataCenterLicense");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> DataCenterLicenseId
        {
            get
            {
                return this.DataCenterLicenseIdField;
            }
            set
            {
                if ((this.DataCenterLicenseIdField.Equals(value) != true))
                {
                    this.DataCenterLicenseIdField = value;
                    this.RaisePropertyChanged("DataCenterLicenseId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> DeactivationDate
        {
            get
            {
                return this.DeactivationDateField;
            }
            set
            {
                if ((this.DeactivationDateField.Equals(value) != true))
                {
                    this.DeactivationDateField = value;
                    this.RaisePropertyChanged("DeactivationDate");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EmailAddress
        {
            get
            {
                return this.EmailAddressField;
            }
            set
            {
                if ((object.ReferenceEquals(this.EmailAddressField, value) != true))
                {
                    this.EmailAddressField = value;
                    this.RaisePropertyChanged("EmailAddress");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Enabled
        {
            get
            {
                return this.EnabledField;
            }
            set
            {
                if ((this.EnabledField.Equals(value) != true))
                {
                    this.EnabledField = value;
                    this.RaisePropertyChanged("Enabled");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int EvaluationDays
        {
            get
            {
                return this.EvaluationDaysField;
            }
            set
            {
                if ((this.EvaluationDaysField.Equals(value) != true))
                {
                    this.EvaluationDaysField = value;
                    this.RaisePropertyChanged("EvaluationDays");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ExpirationDays
        {
            get
            {
                return this.ExpirationDaysField;
            }
            set
            {
                if ((this.ExpirationDaysField.Equals(value) != true))
                {
                    this.ExpirationDaysField = value;
                    this.RaisePropertyChanged("ExpirationDays");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ExpirationMonths
        {
            get
            {
                return this.ExpirationMonthsField;
            }
            set
            {
                if ((this.ExpirationMonthsField.Equals(value) != true))
                {
                    this.ExpirationMonthsField = value;
                    this.RaisePropertyChanged("ExpirationMonths");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ExpirationYears
        {
            get
            {
                return this.ExpirationYearsField;
            }
            set
            {
                if ((this.ExpirationYearsField.Equals(value) != true))
                {
                    this.ExpirationYearsField = value;
                    this.RaisePropertyChanged("ExpirationYears");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HasExpiration
        {
            get
            {
                return this.HasExpirationField;
            }
            set
            {
                if ((this.HasExpirationField.Equals(value) != true))
                {
                    this.HasExpirationField = value;
                    this.RaisePropertyChanged("HasExpiration");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsEvaluation
        {
            get
            {
                return this.IsEvaluationField;
            }
            set
            {
                if ((this.IsEvaluationField.Equals(value) != true))
                {
                    this.IsEvaluationField = value;
                    this.RaisePropertyChanged("IsEvaluation");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> LastActivationDate
        {
            get
            {
                return this.LastActivationDateField;
            }
            set
            {
                if ((this.LastActivationDateField.Equals(value) != true))
                {
                    this.LastActivationDateField = value;
                    this.RaisePropertyChanged("LastActivationDate");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> LatestQualifiedMajorVersion
        {
            get
            {
                return this.LatestQualifiedMajorVersionField;
            }
            set
            {
                if ((this.LatestQualifiedMajorVersionField.Equals(value) != true))
                {
                    this.LatestQualifiedMajorVersionField = value;
                    this.RaisePropertyChanged("LatestQualifiedMajorVersion");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public long LicenseId
        {
            get
            {
                return this.LicenseIdField;
            }
            set
            {
                if ((this.LicenseIdField.Equals(value) != true))
                {
                    this.LicenseIdField = value;
                    this.RaisePropertyChanged("LicenseId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LicenseKey
        {
            get
            {
                return this.LicenseKeyField;
            }
            set
            {
                if ((object.ReferenceEquals(this.LicenseKeyField, value) != true))
                {
                    this.LicenseKeyField = value;
                    this.RaisePropertyChanged("LicenseKey");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MaximumNumberOfActivations
        {
            get
            {
                return this.MaximumNumberOfActivationsField;
            }
            set
            {
                if ((this.MaximumNumberOfActivationsField.Equals(value) != true))
                {
                    this.MaximumNumberOfActivationsField = value;
                    this.RaisePropertyChanged("MaximumNumberOfActivations");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public long NumberOfUniqueActivations
        {
            get
            {
                return this.NumberOfUniqueActivationsField;
            }
            set
            {
                if ((this.NumberOfUniqueActivationsField.Equals(value) != true))
                {
                    this.NumberOfUniqueActivationsField = value;
                    this.RaisePropertyChanged("NumberOfUniqueActivations");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public OrphanCleverbridgeSubscriptionLicense[] OrphanCleverbridgeSubscriptionLicenses
        {
            get
            {
                return this.OrphanCleverbridgeSubscriptionLicensesField;
            }
            set
            {
                if ((object.ReferenceEquals(this.OrphanCleverbridgeSubscriptionLicensesField, value) != true))
                {
                    this.OrphanCleverbridgeSubscriptionLicensesField = value;
                    this.RaisePropertyChanged("OrphanCleverbridgeSubscriptionLicenses");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductName
        {
            get
            {
                return this.ProductNameField;
            }
            set
            {
                if ((object.ReferenceEquals(this.ProductNameField, value) != true))
                {
                    this.ProductNameField = value;
                    this.RaisePropertyChanged("ProductName");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Tenant SecuredByTenant
        {
            get
            {
                return this.SecuredByTenantField;
            }
            set
            {
                if ((object.ReferenceEquals(this.SecuredByTenantField, value) != true))
                {
                    this.SecuredByTenantField = value;
                    this.RaisePropertyChanged("SecuredByTenant");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> SecuredByTenantId
        {
            get
            {
                return this.SecuredByTenantIdField;
            }
            set
            {
                if ((this.SecuredByTenantIdField.Equals(value) != true))
                {
                    this.SecuredByTenantIdField = value;
                    this.RaisePropertyChanged("SecuredByTenantId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> SeedNumber
        {
            get
            {
                return this.SeedNumberField;
            }
            set
            {
                if ((this.SeedNumberField.Equals(value) != true))
                {
                    this.SeedNumberField = value;
                    this.RaisePropertyChanged("SeedNumber");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SetExpirationOnDateOfPurchase
        {
            get
            {
                return this.SetExpirationOnDateOfPurchaseField;
            }
            set
            {
                if ((this.SetExpirationOnDateOfPurchaseField.Equals(value) != true))
                {
                    this.SetExpirationOnDateOfPurchaseField = value;
                    this.RaisePropertyChanged("SetExpirationOnDateOfPurchase");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public StorageClientLicense StorageClientLicense
        {
            get
            {
                return this.StorageClientLicenseField;
            }
            set
            {
                if ((object.ReferenceEquals(this.StorageClientLicenseField, value) != true))
                {
                    this.StorageClientLicenseField = value;
                    this.RaisePropertyChanged("StorageClientLicense");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public StorageClientLicenseChangeLog[] StorageClientLicenseChangeLogs
        {
            get
            {
                return this.StorageClientLicenseChangeLogsField;
            }
            set
            {
                if ((object.ReferenceEquals(this.StorageClientLicenseChangeLogsField, value) != true))
                {
                    this.StorageClientLicenseChangeLogsField = value;
                    this.RaisePropertyChanged("StorageClientLicenseChangeLogs");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> StorageClientLicenseId
        {
            get
            {
                return this.StorageClientLicenseIdField;
            }
            set
            {
                if ((this.StorageClientLicenseIdField.Equals(value) != true))
                {
                    this.StorageClientLicenseIdField = value;
                    this.RaisePropertyChanged("StorageClientLicenseId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public StorageServerLicense StorageServerLicense
        {
            get
            {
                return this.StorageServerLicenseField;
            }
            set
            {
                if ((object.ReferenceEquals(this.StorageServerLicenseField, value) != true))
                {
                    this.StorageServerLicenseField = value;
                    this.RaisePropertyChanged("StorageServerLicense");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public StorageServerLicenseChangeLog[] StorageServerLicenseChangeLogs
        {
            get
            {
                return this.StorageServerLicenseChangeLogsField;
            }
            set
            {
                if ((object.ReferenceEquals(this.StorageServerLicenseChangeLogsField, value) != true))
                {
                    this.StorageServerLicenseChangeLogsField = value;
                    this.RaisePropertyChanged("StorageServerLicenseChangeLogs");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> StorageServerLicenseId
        {
            get
            {
                return this.StorageServerLicenseIdField;
            }
            set
            {
                if ((this.StorageServerLicenseIdField.Equals(value) != true))
                {
                    this.StorageServerLicenseIdField = value;
                    this.RaisePropertyChanged("StorageServerLicenseId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Subscription
        {
            get
            {
                return this.SubscriptionField;
            }
            set
            {
                if ((this.SubscriptionField.Equals(value) != true))
                {
                    this.SubscriptionField = value;
                    this.RaisePropertyChanged("Subscription");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public SupportSubscription[] SupportSubscriptions
        {
            get
            {
                return this.SupportSubscriptionsField;
            }
            set
            {
                if ((object.ReferenceEquals(this.SupportSubscriptionsField, value) != true))
                {
                    this.SupportSubscriptionsField = value;
                    this.RaisePropertyChanged("SupportSubscriptions");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public TwoCheckoutSubscription TwoCheckoutSubscription
        {
            get
            {
                return this.TwoCheckoutSubscriptionField;
            }
            set
            {
                if ((object.ReferenceEquals(this.TwoCheckoutSubscriptionField, value) != true))
                {
                    this.TwoCheckoutSubscriptionField = value;
                    this.RaisePropertyChanged("TwoCheckoutSubscription");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> TwoCheckoutSubscriptionId
        {
            get
            {
                return this.TwoCheckoutSubscriptionIdField;
            }
            set
            {
                if ((this.TwoCheckoutSubscriptionIdField.Equals(value) != true))
                {
                    this.TwoCheckoutSubscriptionIdField = value;
                    this.RaisePropertyChanged("TwoCheckoutSubscriptionId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public TwoCheckoutSubscription TwoCheckoutSupportAndUpgradeSubscription
        {
            get
            {
                return this.TwoCheckoutSupportAndUpgradeSubscriptionField;
            }
            set
            {
                if ((object.ReferenceEquals(this.TwoCheckoutSupportAndUpgradeSubscriptionField, value) != true))
                {
                    this.TwoCheckoutSupportAndUpgradeSubscriptionField = value;
                    this.RaisePropertyChanged("TwoCheckoutSupportAndUpgradeSubscription");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> TwoCheckoutSupportAndUpgradeSubscriptionId
        {
            get
            {
                return this.TwoCheckoutSupportAndUpgradeSubscriptionIdField;
            }
            set
            {
                if ((this.TwoCheckoutSupportAndUpgradeSubscriptionIdField.Equals(value) != true))
                {
                    this.TwoCheckoutSupportAndUpgradeSubscriptionIdField = value;
                    this.RaisePropertyChanged("TwoCheckoutSupportAndUpgradeSubscriptionId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool UnlimitedActivations
        {
            get
            {
                return this.UnlimitedActivationsField;
            }
            set
            {
                if ((this.UnlimitedActivationsField.Equals(value) != true))
                {
                    this.UnlimitedActivationsField = value;
                    this.RaisePropertyChanged("UnlimitedActivations");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> UpgradeSubscriptionDaysRemaining
        {
            get
            {
                return this.UpgradeSubscriptionDaysRemainingField;
            }
            set
            {
                if ((this.UpgradeSubscriptionDaysRemainingField.Equals(value) != true))
                {
                    this.UpgradeSubscriptionDaysRemainingField = value;
                    this.RaisePropertyChanged("UpgradeSubscriptionDaysRemaining");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> UpgradeSubscriptionExpirationDate
        {
            get
            {
                return this.UpgradeSubscriptionExpirationDateField;
            }
            set
            {
                if ((this.UpgradeSubscriptionExpirationDateField.Equals(value) != true))
                {
                    this.UpgradeSubscriptionExpirationDateField = value;
                    this.RaisePropertyChanged("UpgradeSubscriptionExpirationDate");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public UpgradeSubscription[] UpgradeSubscriptions
        {
            get
            {
                return this.UpgradeSubscriptionsField;
            }
            set
            {
                if ((object.ReferenceEquals(this.UpgradeSubscriptionsField, value) != true))
                {
                    this.UpgradeSubscriptionsField = value;
                    this.RaisePropertyChanged("UpgradeSubscriptions");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool UseCleverbridgeSubscriptionNextBillingDateAsLicenseExpirationDate
        {
            get
            {
                return this.UseCleverbridgeSubscriptionNextBillingDateAsLicenseExpirationDateField;
            }
            set
            {
                if ((this.UseCleverbridgeSubscriptionNextBillingDateAsLicenseExpirationDateField.Equals(value) != true))
                {
                    this.UseCleverbridgeSubscriptionNextBillingDateAsLicenseExpirationDateField = value;
                    this.RaisePropertyChanged("UseCleverbridgeSubscriptionNextBillingDateAsLicenseExpirationDate");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool UseCleverbridgeSupportAndUpgradeSubscriptionNextBillingDateAsLicenseUpgradeSubscriptionExpirationDate
        {
            get
            {
                return this.UseCleverbridgeSupportAndUpgradeSubscriptionNextBillingDateAsLicenseUpgradeSubscriptionExpirationDateField;
            }
            set
            {
                if ((this.UseCleverbridgeSupportAndUpgradeSubscriptionNextBillingDateAsLicenseUpgradeSubscriptionExpirationDateField.Equals(value) != true))
                {
                    this.UseCleverbridgeSupportAndUpgradeSubscriptionNextBillingDateAsLicenseUpgradeSubscriptionExpirationDateField = value;
                    this.RaisePropertyChanged("UseCleverbridgeSupportAndUpgradeSubscriptionNextBillingDateAsLicenseUpgradeSubscriptionExpirationDate");
                }
            }
        }
    }
}
