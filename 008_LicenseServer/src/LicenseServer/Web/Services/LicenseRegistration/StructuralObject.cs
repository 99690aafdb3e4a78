/*
 * Data contract base type for the license registration service types listed in its KnownType
 * attributes. Those attributes let DataContractSerializer read and write the derived types
 * wherever a StructuralObject is expected. IsReference=true keeps object identity, so shared or
 * circular references are written once and linked by id. Through IExtensibleDataObject, members
 * the contract does not know are kept in ExtensionData and sent back on the next serialization.
 * Derived types call RaisePropertyChanged to notify PropertyChanged subscribers.
 */
namespace LicenseServer.Web.Services.LicenseRegistration {
    using System.Runtime.Serialization;

    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="StructuralObject", Namespace="http://schemas.datacontract.org/2004/07/System.Data.Entity.Core.Objects.DataClas" +
        "ses", IsReference=true)]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ComplexObject))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(OrderItem))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BaseProductOverride))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ProductLicenses))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(LicenseSubscriptions))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(OrderLicenseSubscriptionActivationInformation))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(LicenseSubscriptionActivationInformation))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Order))]
    internal class StructuralObject : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Marked NonSerialized, so binary serialization of this serializable type skips the
        /// extension data.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Copies the handler to a local first, so a subscriber removed between the null check and
        /// the call cannot cause a null reference; with no subscribers nothing happens.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
