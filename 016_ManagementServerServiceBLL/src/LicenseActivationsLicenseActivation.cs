/*
 * Holds one license activation record for XmlSerializer, keeping most values as the raw strings
 * found in the XML. The three nullable DateTime properties are hidden from the serializer and read
 * and written through string wrapper properties instead. Each wrapper formats its date in
 * round-trip "o" form on output and parses the element text back on input. Version is stored as an
 * XML attribute, not as an element.
 */
using System;
using System.Xml.Serialization;

namespace ManagementServer.Service.BLL
{
    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class LicenseActivationsLicenseActivation {
        /// <remarks/>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SerialNumber { get; set; }
        /// <remarks/>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LicenseKey { get; set; }
        /// <remarks/>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Enabled { get; set; }
        /// <remarks/>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IsEvaluation { get; set; }
        /// <remarks/>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EvaluationDays { get; set; }
        /// <remarks/>
        [XmlIgnore]
        public DateTime? InstallationDateTime { get; set; }
        /// <remarks/>
        [XmlElement("InstallationDateTime", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string InstallationDateTimeString {
            get {
                // A null date gives a null string, which XmlSerializer leaves out of the output
                // instead of writing an empty element.
                return this.InstallationDateTime == null ? null: this.InstallationDateTime.Value.ToString("o");
            } set {
                // Parsing through DateTimeOffset and keeping only DateTime drops the offset
                // without converting: text with time 10:00 and offset +02:00 becomes 10:00 with
                // Kind Unspecified, so the "o" getter then writes it back with no offset.
                this.InstallationDateTime = DateTimeOffset.Parse(value).DateTime;
            }
        }
        /// <remarks/>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ExpirationDays { get; set; }
        /// <remarks/>
        [XmlIgnore]
        public DateTime? DeactivationDate { get; set; }
        /// <remarks/>
        [XmlElement("DeactivationDate", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DeactivationDateString {
            get {
                // Same null-to-omitted rule as InstallationDateTimeString.
                return this.DeactivationDate == null ? null : this.DeactivationDate.Value.ToString("o");
            }
            set {
                // The element text must be something DateTimeOffset.Parse accepts, since the
                // setter has no null or empty branch.
                this.DeactivationDate = DateTimeOffset.Parse(value).DateTime;
            }
        }
        /// <remarks/>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IsRegistered { get; set; }
        /// <remarks/>
        public string IsActivated { get; set; }
        /// <remarks/>
        [XmlIgnore]
        public DateTime? LastActivationDateTime { get; set; }
        /// <remarks/>
        [XmlElement("LastActivationDateTime", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LastActivationDateTimeString {
            get {
                // Same "o" formatting as the other date wrappers.
                return this.LastActivationDateTime == null ? null : this.LastActivationDateTime.Value.ToString("o");
            }
            set {
                // Offset is dropped here too, as in InstallationDateTimeString.
                this.LastActivationDateTime = DateTimeOffset.Parse(value).DateTime;
            }
        }
        /// <remarks/>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IsOfflineActivation { get; set; }
        /// <remarks/>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OfflineActivationKey { get; set; }
        /// <remarks/>
        [XmlAttribute("version")]
        public string Version { get; set; }
    }
}
