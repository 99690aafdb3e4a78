/*
 * Carries one activation record as a WCF data contract that DataContractSerializer reads and
 * writes under the contract name Activation and the namespace given on the class. Each public
 * property marked DataMember is backed by a private field and becomes one element of the message,
 * and on deserialization the serializer fills the object by calling those same setters. Every
 * setter stores its value and raises PropertyChanged only when the incoming value counts as
 * different from the stored one, so listeners get one notification per real change. ExtensionData
 * keeps elements that match no DataMember, so a record read from a peer with a larger contract can
 * be written back without dropping them. Because of the class-level DebuggerStepThrough, stepping
 * in the debugger passes over these accessors.
 */
namespace LicenseServer.Web.Services.LicenseRegistration {
    
    
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="Activation", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.Database.Model")]
    [global::System.SerializableAttribute()]
    internal class Activation : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// NonSerialized keeps the [Serializable] formatter path from copying this bag. Only
        /// DataContractSerializer fills and emits it, through the ExtensionData property, so a copy
        /// made by a formatter arrives with this field null and without any extra elements.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// OptionalField lets formatter-based deserialization accept a stream that lacks this field
        /// and leave it at its default. For a DateTime that default is DateTime.MinValue, so a date
        /// that was not sent cannot be told apart from one that really holds MinValue.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime ActivationDateField;
        
        /// <summary>
        /// An absent id leaves 0 here. The DataMember on the property sets no IsRequired, so the
        /// data contract path also accepts a message without this element, and 0 then stands for
        /// both "not sent" and an id of zero.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private long ActivationIdField;
        
        /// <summary>
        /// A string member whose element is absent keeps null, while an element sent with no text
        /// becomes an empty string. A caller testing whether a value was supplied has to handle
        /// both cases.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ActivationKeyField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BiosIdentificationCodeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BiosManufacturerField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BiosReleaseDateField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BiosSMBVersionField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BiosSerialNumberField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BiosVersionField;
        
        /// <summary>
        /// Like the other int members, this reads as 0 when the element is missing, with no
        /// separate flag to show that it was absent.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int BuildVersionField;
        
        /// <summary>
        /// The DataMember attributes on the properties set no Name or Order, so each element takes
        /// its property's name and the serializer writes members in ordinal alphabetical order.
        /// Renaming a property therefore changes both its element name and its position in the
        /// message.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CompanyFullNameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CompanyNameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CompanyShortNameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CpuClockSpeedField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CpuManufacturerField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CpuNameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CpuProcessorIdField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CpuUniqueIdField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DiskHeadsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DiskManufacturerField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DiskModelField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DiskSerialNumberField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DiskSignatureField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EmailAddressField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string HardwareKeyField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IPAddressField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LicenseKeyField;
        
        /// <summary>
        /// Nullable lets a record without this value keep null instead of 0, so "not supplied"
        /// stays distinct from a real zero after a round trip.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> LocaleIdField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LogonUserField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MajorVersionField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MinorVersionField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime ModifiedDateField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MotherboardManufacturerField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MotherboardModelField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MotherboardNameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MotherboardSerialNumberField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NetBiosNameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NetworkAdapterMACAddressField;
        
        /// <summary>
        /// A missing element leaves false, so an absent value reads the same as an explicit false.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool OptinEmailMarketingField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProductNameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RemoteAddressField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RemoteHostField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RemoteUserField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RemoteUserAgentField;
        
        /// <summary>
        /// Defaults to false when the element is absent, so a record deserialized without this
        /// member reads as unsuccessful.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool SuccessfulField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UserNameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string VideoControllerDriverVersionField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string VideoControllerNameField;
        
        /// <remarks/>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            // DataContractSerializer reads this when writing the object, so any unknown elements
            // captured on an earlier read are written back out next to the known members.
            get {
                return this.extensionDataField;
            }
            // The deserializer assigns the unmatched elements here. Unlike the data properties,
            // this setter raises no PropertyChanged, so replacing the bag is invisible to
            // listeners.
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ActivationDate {
            get {
                return this.ActivationDateField;
            }
            set {
                // DateTime.Equals compares ticks only and ignores Kind. If noon is stored with
                // Kind Utc and the same ticks arrive with Kind Local, Equals returns true, no
                // event is raised and the stored value keeps Kind Utc.
                if ((this.ActivationDateField.Equals(value) != true)) {
                    this.ActivationDateField = value;
                    this.RaisePropertyChanged("ActivationDate");
                }
            }
        }

        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long ActivationId {
            get {
                return this.ActivationIdField;
            }
            set {
                // Value equality on long. Setting 42 over a stored 42 does nothing. On a freshly
                // deserialized object the field starts at 0, so a message carrying 0 leaves it
                // unchanged without notifying anyone.
                if ((this.ActivationIdField.Equals(value) != true)) {
                    this.ActivationIdField = value;
                    this.RaisePropertyChanged("ActivationId");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ActivationKey {
            get {
                return this.ActivationKeyField;
            }
            set {
                // ReferenceEquals compares identity, not text. Two separately built strings that
                // both read "A1" are different references, so the assignment is stored and an
                // event is raised although the text is unchanged. Assigning null over null is
                // identical, so nothing happens.
                if ((object.ReferenceEquals(this.ActivationKeyField, value) != true)) {
                    this.ActivationKeyField = value;
                    this.RaisePropertyChanged("ActivationKey");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string BiosIdentificationCode {
            get {
                return this.BiosIdentificationCodeField;
            }
            set {
                // Identical literal strings are interned by the runtime and share one reference,
                // so assigning the same literal twice raises the event only the first time. An
                // equal string produced at run time raises it again.
                if ((object.ReferenceEquals(this.BiosIdentificationCodeField, value) != true)) {
                    this.BiosIdentificationCodeField = value;
                    this.RaisePropertyChanged("BiosIdentificationCode");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string BiosManufacturer {
            get {
                return this.BiosManufacturerField;
            }
            set {
                if ((object.ReferenceEquals(this.BiosManufacturerField, value) != true)) {
                    this.BiosManufacturerField = value;
                    this.RaisePropertyChanged("BiosManufacturer");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string BiosReleaseDate {
            get {
                return this.BiosReleaseDateField;
            }
            set {
                if ((object.ReferenceEquals(this.BiosReleaseDateField, value) != true)) {
                    this.BiosReleaseDateField = value;
                    this.RaisePropertyChanged("BiosReleaseDate");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string BiosSMBVersion {
            get {
                return this.BiosSMBVersionField;
            }
            set {
                // The field is written before the event is raised, so a handler that reads this
                // property back sees the new value rather than the old one.
                if ((object.ReferenceEquals(this.BiosSMBVersionField, value) != true)) {
                    this.BiosSMBVersionField = value;
                    this.RaisePropertyChanged("BiosSMBVersion");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string BiosSerialNumber {
            get {
                return this.BiosSerialNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.BiosSerialNumberField, value) != true)) {
                    this.BiosSerialNumberField = value;
                    this.RaisePropertyChanged("BiosSerialNumber");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string BiosVersion {
            get {
                return this.BiosVersionField;
            }
            set {
                if ((object.ReferenceEquals(this.BiosVersionField, value) != true)) {
                    this.BiosVersionField = value;
                    this.RaisePropertyChanged("BiosVersion");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int BuildVersion {
            get {
                return this.BuildVersionField;
            }
            set {
                // Int32.Equals compares values. Going from 3 to 4 stores 4 and notifies once, and
                // assigning 4 again is ignored.
                if ((this.BuildVersionField.Equals(value) != true)) {
                    this.BuildVersionField = value;
                    this.RaisePropertyChanged("BuildVersion");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string CompanyFullName {
            get {
                return this.CompanyFullNameField;
            }
            set {
                // The literal passed to RaisePropertyChanged must match the property name exactly,
                // because listeners such as data bindings look the property up by that string.
                // Renaming the property without editing the literal sends a name that no longer
                // exists.
                if ((object.ReferenceEquals(this.CompanyFullNameField, value) != true)) {
                    this.CompanyFullNameField = value;
                    this.RaisePropertyChanged("CompanyFullName");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string CompanyName {
            get {
                return this.CompanyNameField;
            }
            set {
                if ((object.ReferenceEquals(this.CompanyNameField, value) != true)) {
                    this.CompanyNameField = value;
                    this.RaisePropertyChanged("CompanyName");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string CpuClockSpeed {
            get {
                return this.CpuClockSpeedField;
            }
            set {
                // During deserialization the serializer calls this setter on an object that has no
                // subscribers yet, so RaisePropertyChanged finds no handler and only the field is
                // written.
                if ((object.ReferenceEquals(this.CpuClockSpeedField, value) != true)) {
                    this.CpuClockSpeedField = value;
                    this.RaisePropertyChanged("CpuClockSpeed");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string CpuManufacturer {
            get {
                return this.CpuManufacturerField;
            }
            set {
                if ((object.ReferenceEquals(this.CpuManufacturerField, value) != true)) {
                    this.CpuManufacturerField = value;
                    this.RaisePropertyChanged("CpuManufacturer");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string CpuName {
            get {
                return this.CpuNameField;
            }
            set {
                if ((object.ReferenceEquals(this.CpuNameField, value) != true)) {
                    this.CpuNameField = value;
                    this.RaisePropertyChanged("CpuName");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string CpuProcessorId {
            get {
                return this.CpuProcessorIdField;
            }
            set {
                if ((object.ReferenceEquals(this.CpuProcessorIdField, value) != true)) {
                    this.CpuProcessorIdField = value;
                    this.RaisePropertyChanged("CpuProcessorId");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string CpuUniqueId {
            get {
                return this.CpuUniqueIdField;
            }
            set {
                if ((object.ReferenceEquals(this.CpuUniqueIdField, value) != true)) {
                    this.CpuUniqueIdField = value;
                    this.RaisePropertyChanged("CpuUniqueId");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DiskHeads {
            get {
                return this.DiskHeadsField;
            }
            set {
                if ((object.ReferenceEquals(this.DiskHeadsField, value) != true)) {
                    this.DiskHeadsField = value;
                    this.RaisePropertyChanged("DiskHeads");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DiskManufacturer {
            get {
                return this.DiskManufacturerField;
            }
            set {
                // Setting this to null when it holds text raises the event, and the null then
                // persists through serialization as a nil or missing element, depending on the
                // serializer's settings.
                if ((object.ReferenceEquals(this.DiskManufacturerField, value) != true)) {
                    this.DiskManufacturerField = value;
                    this.RaisePropertyChanged("DiskManufacturer");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DiskModel {
            get {
                return this.DiskModelField;
            }
            set {
                if ((object.ReferenceEquals(this.DiskModelField, value) != true)) {
                    this.DiskModelField = value;
                    this.RaisePropertyChanged("DiskModel");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DiskSerialNumber {
            get {
                return this.DiskSerialNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.DiskSerialNumberField, value) != true)) {
                    this.DiskSerialNumberField = value;
                    this.RaisePropertyChanged("DiskSerialNumber");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DiskSignature {
            get {
                return this.DiskSignatureField;
            }
            set {
                if ((object.ReferenceEquals(this.DiskSignatureField, value) != true)) {
                    this.DiskSignatureField = value;
                    this.RaisePropertyChanged("DiskSignature");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string HardwareKey {
            get {
                return this.HardwareKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.HardwareKeyField, value) != true)) {
                    this.HardwareKeyField = value;
                    this.RaisePropertyChanged("HardwareKey");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string IPAddress {
            get {
                return this.IPAddressField;
            }
            set {
                if ((object.ReferenceEquals(this.IPAddressField, value) != true)) {
                    this.IPAddressField = value;
                    this.RaisePropertyChanged("IPAddress");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> LocaleId {
            get {
                return this.LocaleIdField;
            }
            set {
                // Equals on a nullable boxes the argument and compares by value. null against null
                // is equal and raises nothing, 5 against 5 is equal, and null against 0 differs,
                // so moving from null to 0 stores 0 and notifies.
                if ((this.LocaleIdField.Equals(value) != true)) {
                    this.LocaleIdField = value;
                    this.RaisePropertyChanged("LocaleId");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string LogonUser {
            get {
                return this.LogonUserField;
            }
            set {
                if ((object.ReferenceEquals(this.LogonUserField, value) != true)) {
                    this.LogonUserField = value;
                    this.RaisePropertyChanged("LogonUser");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int MajorVersion {
            get {
                return this.MajorVersionField;
            }
            set {
                // Each of the three version numbers is set and notified on its own. A caller that
                // updates major, minor and build therefore raises up to three separate events, and
                // a listener can observe a mix of old and new numbers between them.
                if ((this.MajorVersionField.Equals(value) != true)) {
                    this.MajorVersionField = value;
                    this.RaisePropertyChanged("MajorVersion");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ModifiedDate {
            get {
                return this.ModifiedDateField;
            }
            set {
                // If a message carries no value for this date, the field stays at MinValue.
                // Assigning MinValue explicitly is then seen as no change, and no event is raised.
                if ((this.ModifiedDateField.Equals(value) != true)) {
                    this.ModifiedDateField = value;
                    this.RaisePropertyChanged("ModifiedDate");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string MotherboardManufacturer {
            get {
                return this.MotherboardManufacturerField;
            }
            set {
                if ((object.ReferenceEquals(this.MotherboardManufacturerField, value) != true)) {
                    this.MotherboardManufacturerField = value;
                    this.RaisePropertyChanged("MotherboardManufacturer");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string MotherboardModel {
            get {
                return this.MotherboardModelField;
            }
            set {
                if ((object.ReferenceEquals(this.MotherboardModelField, value) != true)) {
                    this.MotherboardModelField = value;
                    this.RaisePropertyChanged("MotherboardModel");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string MotherboardName {
            get {
                return this.MotherboardNameField;
            }
            set {
                if ((object.ReferenceEquals(this.MotherboardNameField, value) != true)) {
                    this.MotherboardNameField = value;
                    this.RaisePropertyChanged("MotherboardName");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string MotherboardSerialNumber {
            get {
                return this.MotherboardSerialNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.MotherboardSerialNumberField, value) != true)) {
                    this.MotherboardSerialNumberField = value;
                    this.RaisePropertyChanged("MotherboardSerialNumber");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string NetBiosName {
            get {
                return this.NetBiosNameField;
            }
            set {
                if ((object.ReferenceEquals(this.NetBiosNameField, value) != true)) {
                    this.NetBiosNameField = value;
                    this.RaisePropertyChanged("NetBiosName");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string NetworkAdapterMACAddress {
            get {
                return this.NetworkAdapterMACAddressField;
            }
            set {
                if ((object.ReferenceEquals(this.NetworkAdapterMACAddressField, value) != true)) {
                    this.NetworkAdapterMACAddressField = value;
                    this.RaisePropertyChanged("NetworkAdapterMACAddress");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool OptinEmailMarketing {
            get {
                return this.OptinEmailMarketingField;
            }
            set {
                // Flipping false to true stores true and notifies once. Writing false onto a new
                // object raises nothing, because false is already the default.
                if ((this.OptinEmailMarketingField.Equals(value) != true)) {
                    this.OptinEmailMarketingField = value;
                    this.RaisePropertyChanged("OptinEmailMarketing");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string RemoteAddress {
            get {
                return this.RemoteAddressField;
            }
            set {
                if ((object.ReferenceEquals(this.RemoteAddressField, value) != true)) {
                    this.RemoteAddressField = value;
                    this.RaisePropertyChanged("RemoteAddress");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string RemoteHost {
            get {
                return this.RemoteHostField;
            }
            set {
                if ((object.ReferenceEquals(this.RemoteHostField, value) != true)) {
                    this.RemoteHostField = value;
                    this.RaisePropertyChanged("RemoteHost");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string RemoteUser {
            get {
                return this.RemoteUserField;
            }
            set {
                if ((object.ReferenceEquals(this.RemoteUserField, value) != true)) {
                    this.RemoteUserField = value;
                    this.RaisePropertyChanged("RemoteUser");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string RemoteUserAgent {
            get {
                return this.RemoteUserAgentField;
            }
            set {
                if ((object.ReferenceEquals(this.RemoteUserAgentField, value) != true)) {
                    this.RemoteUserAgentField = value;
                    this.RaisePropertyChanged("RemoteUserAgent");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Successful {
            get {
                return this.SuccessfulField;
            }
            set {
                // Raising the event only on a real change lets a listener react to a switch
                // between false and true without seeing repeated writes of the same result.
                if ((this.SuccessfulField.Equals(value) != true)) {
                    this.SuccessfulField = value;
                    this.RaisePropertyChanged("Successful");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string UserName {
            get {
                return this.UserNameField;
            }
            set {
                if ((object.ReferenceEquals(this.UserNameField, value) != true)) {
                    this.UserNameField = value;
                    this.RaisePropertyChanged("UserName");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string VideoControllerDriverVersion {
            get {
                return this.VideoControllerDriverVersionField;
            }
            set {
                if ((object.ReferenceEquals(this.VideoControllerDriverVersionField, value) != true)) {
                    this.VideoControllerDriverVersionField = value;
                    this.RaisePropertyChanged("VideoControllerDriverVersion");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string VideoControllerName {
            get {
                return this.VideoControllerNameField;
            }
            set {
                if ((object.ReferenceEquals(this.VideoControllerNameField, value) != true)) {
                    this.VideoControllerNameField = value;
                    this.RaisePropertyChanged("VideoControllerName");
                }
            }
        }
        
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected, so a derived class can raise notifications for members it adds. The handlers
        /// run synchronously on the thread that called the setter, and an exception thrown by a
        /// handler leaves the setter after the field has already been updated.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The handler list is copied into a local first. A subscriber that removes itself on
            // another thread between the null check and the call then cannot turn the delegate
            // into null at the moment of invocation.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no subscribers the event field is null and the call is skipped, which is the
            // normal case during deserialization.
            if ((propertyChanged != null)) {
                // A new PropertyChangedEventArgs is created for each notification, carrying only
                // the property name. Listeners read the current value through the property itself.
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
