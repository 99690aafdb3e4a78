using System.Xml.Serialization;

namespace LicenseActivationsFileTemplate.xml {
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class LicenseActivations {
    
    private LicenseActivationsLicenseActivation[] itemsField;
    
    [System.Xml.Serialization.XmlElementAttribute("LicenseActivation", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public LicenseActivationsLicenseActivation[] Items {
        get {
            return this.itemsField;
        }
        set {
            this.itemsField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class LicenseActivationsLicenseActivation {
    
    private string serialNumberField;
    private string licenseKeyField;
    private string enabledField;
    private string isEvaluationField;
    private string evaluationDaysField;
    private string installationDateTimeField;
    private string expirationDaysField;
    private string deactivationDateField;
    private string isRegisteredField;
    private string isActivatedField;
    private string lastActivationDateTimeField;
    private string isOfflineActivationField;
    private string offlineActivationKeyField;
    private string versionField;

    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string SerialNumber {
        get {
            return this.serialNumberField;
        }
        set {
            this.serialNumberField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string LicenseKey {
        get {
            return this.licenseKeyField;
        }
        set {
            this.licenseKeyField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Enabled {
        get {
            return this.enabledField;
        }
        set {
            this.enabledField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string IsEvaluation {
        get {
            return this.isEvaluationField;
        }
        set {
            this.isEvaluationField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string EvaluationDays {
        get {
            return this.evaluationDaysField;
        }
        set {
            this.evaluationDaysField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string InstallationDateTime {
        get {
            return this.installationDateTimeField;
        }
        set {
            this.installationDateTimeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ExpirationDays {
        get {
            return this.expirationDaysField;
        }
        set {
            this.expirationDaysField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string DeactivationDate {
        get {
            return this.deactivationDateField;
        }
        set {
            this.deactivationDateField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string IsRegistered {
        get {
            return this.isRegisteredField;
        }
        set {
            this.isRegisteredField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string IsActivated {
        get {
            return this.isActivatedField;
        }
        set {
            this.isActivatedField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string LastActivationDateTime {
        get {
            return this.lastActivationDateTimeField;
        }
        set {
            this.lastActivationDateTimeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string IsOfflineActivation {
        get {
            return this.isOfflineActivationField;
        }
        set {
            this.isOfflineActivationField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string OfflineActivationKey {
        get {
            return this.offlineActivationKeyField;
        }
        set {
            this.offlineActivationKeyField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string version {
        get {
            return this.versionField;
        }
        set {
            this.versionField = value;
        }
    }
}
}
