using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace LicenseServer.Web.Services.LicenseRegistration
{
[System.CodeDom.Compiler.GeneratedCodeAttribute("LicenseServer.Web.PostBuild", "12.2.5.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(BackupClientLicenseInformation))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(ManagementServerLicenseInformation))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(BackupServerLicenseInformation))]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alsanix.com/LicenseRegistration/")]
public class LicenseInformation : LicenseServer.Common.ILicenseInformation {
    
    private Product productField;
    
    private int serialNumberField;
    
    private string licenseKeyField;
    
    private Subscription upgradeProtectionField;
    
    private Subscription supportField;
    
    private bool hasExpirationField;
    
    private int expirationDaysField;
    
    private bool isEvaluationField;
    
    private int evaluationDaysField;
    
    public Product Product {
        get {
            return this.productField;
        }
        set {
            this.productField = value;
        }
    }
    
    public int SerialNumber {
        get {
            return this.serialNumberField;
        }
        set {
            this.serialNumberField = value;
        }
    }
    
    public string LicenseKey {
        get {
            return this.licenseKeyField;
        }
        set {
            this.licenseKeyField = value;
        }
    }
    
    public Subscription UpgradeProtection {
        get {
            return this.upgradeProtectionField;
        }
        set {
            this.upgradeProtectionField = value;
        }
    }
    
    public Subscription Support {
        get {
            return this.supportField;
        }
        set {
            this.supportField = value;
        }
    }
    
    public bool HasExpiration {
        get {
            return this.hasExpirationField;
        }
        set {
            this.hasExpirationField = value;
        }
    }
    
    public int ExpirationDays {
        get {
            return this.expirationDaysField;
        }
        set {
            this.expirationDaysField = value;
        }
    }
    
    public bool IsEvaluation {
        get {
            return this.isEvaluationField;
        }
        set {
            this.isEvaluationField = value;
        }
    }
    
    public int EvaluationDays {
        get {
            return this.evaluationDaysField;
        }
        set {
            this.evaluationDaysField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("LicenseServer.Web.PostBuild", "12.2.5.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alsanix.com/LicenseRegistration/")]
public class Product {
    
    private string companyFullNameField;
    
    private string companyShortNameField;
    
    private string productNameField;
    
    private string majorVersionField;
    
    private string minorVersionField;
    
    private string buildVersionField;
    
    public string CompanyFullName {
        get {
            return this.companyFullNameField;
        }
        set {
            this.companyFullNameField = value;
        }
    }
    
    public string CompanyShortName {
        get {
            return this.companyShortNameField;
        }
        set {
            this.companyShortNameField = value;
        }
    }
    
    public string ProductName {
        get {
            return this.productNameField;
        }
        set {
            this.productNameField = value;
        }
    }
    
    public string MajorVersion {
        get {
            return this.majorVersionField;
        }
        set {
            this.majorVersionField = value;
        }
    }
    
    public string MinorVersion {
        get {
            return this.minorVersionField;
        }
        set {
            this.minorVersionField = value;
        }
    }
    
    public string BuildVersion {
        get {
            return this.buildVersionField;
        }
        set {
            this.buildVersionField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("LicenseServer.Web.PostBuild", "12.2.5.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alsanix.com/LicenseRegistration/")]
public class Subscription {
    
    private string nameField;
    
    private System.DateTime expirationField;
    
    private string urlField;
    
    public string Name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }
    
    public System.DateTime Expiration {
        get {
            return this.expirationField;
        }
        set {
            this.expirationField = value;
        }
    }
    
    public string Url {
        get {
            return this.urlField;
        }
        set {
            this.urlField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("LicenseServer.Web.PostBuild", "12.2.5.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alsanix.com/LicenseRegistration/")]
public class BackupClientLicenseInformation : LicenseInformation {
    
    private int additionalEvaluationDaysField;
    
    private bool copyField;
    
    private bool backupField;
    
    private bool magneticDiskField;
    
    private bool opticalField;
    
    private bool tapeField;
    
    private bool internetField;
    
    private bool novaNetWEBField;
    
    private bool networkDevicesField;
    
    private bool removableDevicesField;
    
    private bool disasterRecoveryField;
    
    private bool vMwarePluginField;
    
    private bool localBackupField;
    
    private bool exchangeField;
    
    private bool sQLField;
    
    private int oEMIdField;
    
    private int licenseTypeField;
    
    public int AdditionalEvaluationDays {
        get {
            return this.additionalEvaluationDaysField;
        }
        set {
            this.additionalEvaluationDaysField = value;
        }
    }
    
    public bool Copy {
        get {
            return this.copyField;
        }
        set {
            this.copyField = value;
        }
    }
    
    public bool Backup {
        get {
            return this.backupField;
        }
        set {
            this.backupField = value;
        }
    }
    
    public bool MagneticDisk {
        get {
            return this.magneticDiskField;
        }
        set {
            this.magneticDiskField = value;
        }
    }
    
    public bool Optical {
        get {
            return this.opticalField;
        }
        set {
            this.opticalField = value;
        }
    }
    
    public bool Tape {
        get {
            return this.tapeField;
        }
        set {
            this.tapeField = value;
        }
    }
    
    public bool Internet {
        get {
            return this.internetField;
        }
        set {
            this.internetField = value;
        }
    }
    
    public bool NovaNetWEB {
        get {
            return this.novaNetWEBField;
        }
        set {
            this.novaNetWEBField = value;
        }
    }
    
    public bool NetworkDevices {
        get {
            return this.networkDevicesField;
        }
        set {
            this.networkDevicesField = value;
        }
    }
    
    public bool RemovableDevices {
        get {
            return this.removableDevicesField;
        }
        set {
            this.removableDevicesField = value;
        }
    }
    
    public bool DisasterRecovery {
        get {
            return this.disasterRecoveryField;
        }
        set {
            this.disasterRecoveryField = value;
        }
    }
    
    public bool VMwarePlugin {
        get {
            return this.vMwarePluginField;
        }
        set {
            this.vMwarePluginField = value;
        }
    }
    
    public bool LocalBackup {
        get {
            return this.localBackupField;
        }
        set {
            this.localBackupField = value;
        }
    }
    
    public bool Exchange {
        get {
            return this.exchangeField;
        }
        set {
            this.exchangeField = value;
        }
    }
    
    public bool SQL {
        get {
            return this.sQLField;
        }
        set {
            this.sQLField = value;
        }
    }
    
    public int OEMId {
        get {
            return this.oEMIdField;
        }
        set {
            this.oEMIdField = value;
        }
    }
    
    public int LicenseType {
        get {
            return this.licenseTypeField;
        }
        set {
            this.licenseTypeField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("LicenseServer.Web.PostBuild", "12.2.5.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alsanix.com/LicenseRegistration/")]
public class ManagementServerLicenseInformation : LicenseInformation {
    
    private int additionalEvaluationDaysField;
    
    public int AdditionalEvaluationDays {
        get {
            return this.additionalEvaluationDaysField;
        }
        set {
            this.additionalEvaluationDaysField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("LicenseServer.Web.PostBuild", "12.2.5.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alsanix.com/LicenseRegistration/")]
public class BackupServerLicenseInformation : LicenseInformation {
    
    private int expirationYearsField;
    
    private string licenseTypeField;
    
    private int numberOfClientSeatsField;
    
    private string clientLicenseField;
    
    public int ExpirationYears {
        get {
            return this.expirationYearsField;
        }
        set {
            this.expirationYearsField = value;
        }
    }
    
    public string LicenseType {
        get {
            return this.licenseTypeField;
        }
        set {
            this.licenseTypeField = value;
        }
    }
    
    public int NumberOfClientSeats {
        get {
            return this.numberOfClientSeatsField;
        }
        set {
            this.numberOfClientSeatsField = value;
        }
    }
    
    public string ClientLicense {
        get {
            return this.clientLicenseField;
        }
        set {
            this.clientLicenseField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("LicenseServer.Web.PostBuild", "12.2.5.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alsanix.com/LicenseRegistration/")]
public class Machine {
    
    private string netBiosNameField;
    
    private string userNameField;
    
    private string cpuUniqueIdField;
    
    private string cpuProcessorIdField;
    
    private string cpuNameField;
    
    private string cpuManufacturerField;
    
    private string cpuClockSpeedField;
    
    private string biosManufacturerField;
    
    private string biosSMBVersionField;
    
    private string biosIdentificationCodeField;
    
    private string biosSerialNumberField;
    
    private string biosReleaseDateField;
    
    private string biosVersionField;
    
    private string diskModelField;
    
    private string diskManufacturerField;
    
    private string diskSerialNumberField;
    
    private string diskSignatureField;
    
    private string diskHeadsField;
    
    private string motherboardModelField;
    
    private string motherboardManufacturerField;
    
    private string motherboardNameField;
    
    private string motherboardSerialNumberField;
    
    private string videoControllerDriverVersionField;
    
    private string videoControllerNameField;
    
    private string networkAdapterMACAddressField;
    
    public string NetBiosName {
        get {
            return this.netBiosNameField;
        }
        set {
            this.netBiosNameField = value;
        }
    }
    
    public string UserName {
        get {
            return this.userNameField;
        }
        set {
            this.userNameField = value;
        }
    }
    
    public string CpuUniqueId {
        get {
            return this.cpuUniqueIdField;
        }
        set {
            this.cpuUniqueIdField = value;
        }
    }
    
    public string CpuProcessorId {
        get {
            return this.cpuProcessorIdField;
        }
        set {
            this.cpuProcessorIdField = value;
        }
    }
    
    public string CpuName {
        get {
            return this.cpuNameField;
        }
        set {
            this.cpuNameField = value;
        }
    }
    
    public string CpuManufacturer {
        get {
            return this.cpuManufacturerField;
        }
        set {
            this.cpuManufacturerField = value;
        }
    }
    
    public string CpuClockSpeed {
        get {
            return this.cpuClockSpeedField;
        }
        set {
            this.cpuClockSpeedField = value;
        }
    }
    
    public string BiosManufacturer {
        get {
            return this.biosManufacturerField;
        }
        set {
            this.biosManufacturerField = value;
        }
    }
    
    public string BiosSMBVersion {
        get {
            return this.biosSMBVersionField;
        }
        set {
            this.biosSMBVersionField = value;
        }
    }
    
    public string BiosIdentificationCode {
        get {
            return this.biosIdentificationCodeField;
        }
        set {
            this.biosIdentificationCodeField = value;
        }
    }
    
    public string BiosSerialNumber {
        get {
            return this.biosSerialNumberField;
        }
        set {
            this.biosSerialNumberField = value;
        }
    }
    
    public string BiosReleaseDate {
        get {
            return this.biosReleaseDateField;
        }
        set {
            this.biosReleaseDateField = value;
        }
    }
    
    public string BiosVersion {
        get {
            return this.biosVersionField;
        }
        set {
            this.biosVersionField = value;
        }
    }
    
    public string DiskModel {
        get {
            return this.diskModelField;
        }
        set {
            this.diskModelField = value;
        }
    }
    
    public string DiskManufacturer {
        get {
            return this.diskManufacturerField;
        }
        set {
            this.diskManufacturerField = value;
        }
    }
    
    public string DiskSerialNumber {
        get {
            return this.diskSerialNumberField;
        }
        set {
            this.diskSerialNumberField = value;
        }
    }
    
    public string DiskSignature {
        get {
            return this.diskSignatureField;
        }
        set {
            this.diskSignatureField = value;
        }
    }
    
    public string DiskHeads {
        get {
            return this.diskHeadsField;
        }
        set {
            this.diskHeadsField = value;
        }
    }
    
    public string MotherboardModel {
        get {
            return this.motherboardModelField;
        }
        set {
            this.motherboardModelField = value;
        }
    }
    
    public string MotherboardManufacturer {
        get {
            return this.motherboardManufacturerField;
        }
        set {
            this.motherboardManufacturerField = value;
        }
    }
    
    public string MotherboardName {
        get {
            return this.motherboardNameField;
        }
        set {
            this.motherboardNameField = value;
        }
    }
    
    public string MotherboardSerialNumber {
        get {
            return this.motherboardSerialNumberField;
        }
        set {
            this.motherboardSerialNumberField = value;
        }
    }
    
    public string VideoControllerDriverVersion {
        get {
            return this.videoControllerDriverVersionField;
        }
        set {
            this.videoControllerDriverVersionField = value;
        }
    }
    
    public string VideoControllerName {
        get {
            return this.videoControllerNameField;
        }
        set {
            this.videoControllerNameField = value;
        }
    }
    
    public string NetworkAdapterMACAddress {
        get {
            return this.networkAdapterMACAddressField;
        }
        set {
            this.networkAdapterMACAddressField = value;
        }
    }
}

}
