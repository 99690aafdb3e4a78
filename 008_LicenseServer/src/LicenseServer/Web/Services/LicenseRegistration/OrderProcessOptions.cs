namespace LicenseServer.Web.Services.LicenseRegistration {
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="OrderProcessOptions", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.BL")]
    internal class OrderProcessOptions : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AutoGenerateItemNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool CreateProductSubscriptonsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ForceActivateOnDateOfPurchaseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool GenerateNewLicenseKeysField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ImportDeliveredKeysField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool PreviousLicenseKeyRequiredField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ReProcessUnAttachedLicensesForRecurringBillingSubscriptionsField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ThrowExceptionsField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AutoGenerateItemNumber {
            get {
                return this.AutoGenerateItemNumberField;
            }
            set {
                if ((this.AutoGenerateItemNumberField.Equals(value) != true)) {
                    this.AutoGenerateItemNumberField = value;
                    this.RaisePropertyChanged("AutoGenerateItemNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CreateProductSubscriptons {
            get {
                return this.CreateProductSubscriptonsField;
            }
            set {
                if ((this.CreateProductSubscriptonsField.Equals(value) != true)) {
                    this.CreateProductSubscriptonsField = value;
                    this.RaisePropertyChanged("CreateProductSubscriptons");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ForceActivateOnDateOfPurchase {
            get {
                return this.ForceActivateOnDateOfPurchaseField;
            }
            set {
                if ((this.ForceActivateOnDateOfPurchaseField.Equals(value) != true)) {
                    this.ForceActivateOnDateOfPurchaseField = value;
                    this.RaisePropertyChanged("ForceActivateOnDateOfPurchase");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool GenerateNewLicenseKeys {
            get {
                return this.GenerateNewLicenseKeysField;
            }
            set {
                if ((this.GenerateNewLicenseKeysField.Equals(value) != true)) {
                    this.GenerateNewLicenseKeysField = value;
                    this.RaisePropertyChanged("GenerateNewLicenseKeys");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ImportDeliveredKeys {
            get {
                return this.ImportDeliveredKeysField;
            }
            set {
                if ((this.ImportDeliveredKeysField.Equals(value) != true)) {
                    this.ImportDeliveredKeysField = value;
                    this.RaisePropertyChanged("ImportDeliveredKeys");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PreviousLicenseKeyRequired {
            get {
                return this.PreviousLicenseKeyRequiredField;
            }
            set {
                if ((this.PreviousLicenseKeyRequiredField.Equals(value) != true)) {
                    this.PreviousLicenseKeyRequiredField = value;
                    this.RaisePropertyChanged("PreviousLicenseKeyRequired");
                }
            }
        }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool ReProcessUnAttachedLicensesForRecurringBillingSubscriptions {
			get {
				return this.ReProcessUnAttachedLicensesForRecurringBillingSubscriptionsField;
			}
			set {
				if ((this.ReProcessUnAttachedLicensesForRecurringBillingSubscriptionsField.Equals(value) != true)) {
					this.ReProcessUnAttachedLicensesForRecurringBillingSubscriptionsField = value;
					this.RaisePropertyChanged("ReProcessUnAttachedLicensesForRecurringBillingSubscriptions");
				}
			}
		}
		[System.Runtime.Serialization.DataMemberAttribute()]
        public bool ThrowExceptions {
            get {
                return this.ThrowExceptionsField;
            }
            set {
                if ((this.ThrowExceptionsField.Equals(value) != true)) {
                    this.ThrowExceptionsField = value;
                    this.RaisePropertyChanged("ThrowExceptions");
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
