/*
 * Maps the branding XML onto public fields for XmlSerializer. A child element marked XmlElement
 * arrives as an array, with one entry for each occurrence in document order. A field whose element
 * is absent stays null, so readers must check for null before taking an entry. A field marked only
 * with XmlArrayItem reads a wrapper element named after the field, with the items inside it. Every
 * setting is kept as text, and because the fields are public, ExpandMacros in OemFactory reaches
 * and rewrites each string.
 */
using System.Xml.Serialization;

namespace BackupClient.Oem.Xml
{
    // The branding description (OEM.xml) that OemFactory reads: an array per element, a string per attribute.
    [XmlRoot("OEM", Namespace = "")]
    public class OEM
    {
        /// <summary>
        /// Any number of CodeSignatureCertificate elements can sit directly under OEM; when there
        /// are none the field is null, not an empty array.
        /// </summary>
        [XmlElement("CodeSignatureCertificate")] public OEMCodeSignatureCertificate[] CodeSignatureCertificate;
        [XmlElement("Configuration")] public OEMConfiguration[] Configuration;
        /// <summary>
        /// With only XmlArrayItem, the XML has one DiskData element holding Extension children:
        /// &lt;DiskData&gt;&lt;Extension name="x"/&gt;&lt;/DiskData&gt; gives one entry whose name
        /// is "x".
        /// </summary>
        [XmlArrayItem("Extension")] public OEMDiskDataExtension[] DiskData;
        [XmlElement("Drivers")] public OEMDrivers[] Drivers;
        [XmlElement("Email")] public OEMEmail[] Email;
        [XmlElement("Executables")] public OEMExecutables[] Executables;
        [XmlElement("Guids")] public OEMGuids[] Guids;
        /// <summary>
        /// Each AddKey child of IniFiles carries file, section, key and value attributes, the same
        /// section, key and value parts that IniReader.Write takes.
        /// </summary>
        [XmlArrayItem("AddKey")] public OEMIniFilesAddKey[] IniFiles;
        [XmlArrayItem("Language")] public OEMLanguagesLanguage[] Languages;
        [XmlElement("License")] public OEMLicense[] License;
        /// <summary>
        /// OptionControl reuses the one-attribute OEMValue type, so only a value attribute is read
        /// from each OptionControl element.
        /// </summary>
        [XmlElement("OptionControl")] public OEMValue[] OptionControl;
        [XmlElement("Options")] public OEMOptions[] Options;
        [XmlArrayItem("Platform")] public OEMPlatformsPlatform[] Platforms;
        [XmlElement("Plugins")] public OEMPlugins[] Plugins;
        [XmlArrayItem("Script")] public OEMScriptsScript[] Scripts;
        [XmlElement("Setup")] public OEMSetup[] Setup;
        [XmlElement("WebLinks")] public OEMWebLinks[] WebLinks;
    }

    public class OEMCodeSignatureCertificate
    {
        /// <summary>
        /// Each certificate setting is an element with a value attribute, such as &lt;File
        /// value="..."/&gt;; OEMValue has no text member, so element text is not captured.
        /// </summary>
        [XmlElement("Description")] public OEMValue[] Description;
        [XmlElement("File")] public OEMValue[] File;
        [XmlElement("Password")] public OEMValue[] Password;
        [XmlElement("Url")] public OEMValue[] Url;
    }

    public class OEMConfigurationUpgradeUrl
    {
        /// <summary>
        /// These three settings are separate strings; flags such as automaticallyCheckForUpdates
        /// are not parsed here, so whatever text the XML holds is accepted.
        /// </summary>
        [XmlAttribute] public string automaticallyCheckForUpdates;
        [XmlAttribute] public string displayCheckForUpdatesInHelpMenu;
        [XmlAttribute] public string value;
    }

    public class OEMConfiguration
    {
        /// <summary>
        /// Configuration mixes three leaf shapes: OEMValue reads value, OEMName reads name and
        /// OEMInfo reads info. An attribute under the wrong name, such as value on ProductName, is
        /// not read.
        /// </summary>
        [XmlElement("BuildId")] public OEMValue[] BuildId;
        [XmlElement("Copyright")] public OEMInfo[] Copyright;
        [XmlElement("MfgDir")] public OEMName[] MfgDir;
        [XmlElement("MfgLongName")] public OEMName[] MfgLongName;
        [XmlElement("MfgShortName")] public OEMName[] MfgShortName;
        [XmlElement("OEMId")] public OEMValue[] OEMId;
        [XmlElement("ProductDir")] public OEMName[] ProductDir;
        [XmlElement("ProductName")] public OEMName[] ProductName;
        [XmlElement("ProductPrefix")] public OEMValue[] ProductPrefix;
        [XmlElement("Support")] public OEMInfo[] Support;
        [XmlElement("UpgradeUrl")] public OEMConfigurationUpgradeUrl[] UpgradeUrl;
        [XmlElement("VersionMajor")] public OEMValue[] VersionMajor;
        [XmlElement("VersionMinor")] public OEMValue[] VersionMinor;
        [XmlElement("VersionRevision")] public OEMValue[] VersionRevision;
    }

    public class OEMDiskDataExtension
    {
        /// <summary>
        /// XmlSerializer matches attribute names by exact case, so Name="x" would leave this
        /// lowercase name field null.
        /// </summary>
        [XmlAttribute] public string name;
    }

    public class OEMDriversNNWStorage
    {
        /// <summary>
        /// Every driver entry has enabled, name and provisioning attributes; only NNWStorage adds
        /// server.
        /// </summary>
        [XmlAttribute] public string enabled;
        [XmlAttribute] public string name;
        [XmlAttribute] public string provisioning;
        [XmlAttribute] public string server;
    }

    public class OEMDriversOEMDigiDataStorage
    {
        [XmlAttribute] public string enabled;
        [XmlAttribute] public string name;
        [XmlAttribute] public string provisioning;
    }

    public class OEMDriversOEMFTPStorage
    {
        [XmlAttribute] public string enabled;
        [XmlAttribute] public string name;
        [XmlAttribute] public string provisioning;
    }

    public class OEMDriversOEMWebStorage
    {
        [XmlAttribute] public string enabled;
        [XmlAttribute] public string name;
        [XmlAttribute] public string provisioning;
    }

    public class OEMDrivers
    {
        /// <summary>
        /// LocalStorage and the Std storage kinds carry only an enabled attribute through
        /// OEMEnabled, while each OEM storage kind has its own class with more attributes.
        /// </summary>
        [XmlElement("LocalStorage")] public OEMEnabled[] LocalStorage;
        [XmlElement("NNWStorage")] public OEMDriversNNWStorage[] NNWStorage;
        [XmlElement("OEMDigiDataStorage")] public OEMDriversOEMDigiDataStorage[] OEMDigiDataStorage;
        [XmlElement("OEMFTPStorage")] public OEMDriversOEMFTPStorage[] OEMFTPStorage;
        [XmlElement("OEMWebStorage")] public OEMDriversOEMWebStorage[] OEMWebStorage;
        [XmlElement("StdDigiDataStorage")] public OEMEnabled[] StdDigiDataStorage;
        [XmlElement("StdFTPStorage")] public OEMEnabled[] StdFTPStorage;
        [XmlElement("StdWebStorage")] public OEMEnabled[] StdWebStorage;
    }

    public class OEMEmail
    {
        /// <summary>
        /// All thirteen email settings are attributes of a single Email element; numeric ones such
        /// as smtpPort, retries and timeoutInterval are kept as strings here.
        /// </summary>
        [XmlAttribute] public string password;
        [XmlAttribute] public string reportEmailFooterCompanyAddress;
        [XmlAttribute] public string reportEmailFooterLogoUrl;
        [XmlAttribute] public string reportEmailHeaderLogoUrl;
        [XmlAttribute] public string retries;
        [XmlAttribute] public string senderAddress;
        [XmlAttribute] public string senderName;
        [XmlAttribute] public string smtpPort;
        [XmlAttribute] public string smtpServer;
        [XmlAttribute] public string timeoutInterval;
        [XmlAttribute] public string useAuthentication;
        [XmlAttribute] public string useSsl;
        [XmlAttribute] public string username;
    }

    public class OEMExecutables
    {
        [XmlElement("Gui")] public OEMName[] Gui;
        [XmlElement("Service")] public OEMName[] Service;
        [XmlElement("Tray")] public OEMName[] Tray;
    }

    public class OEMGuids
    {
        /// <summary>
        /// Each id is an element with a value attribute, and the string is stored as read, with no
        /// Guid parsing.
        /// </summary>
        [XmlElement("Guid_EXC_APPID")] public OEMValue[] Guid_EXC_APPID;
        [XmlElement("Guid_EXC_CLASS")] public OEMValue[] Guid_EXC_CLASS;
        [XmlElement("Guid_EXC_INTERFACE_V1")] public OEMValue[] Guid_EXC_INTERFACE_V1;
        [XmlElement("Guid_EXC_INTERFACE_V2")] public OEMValue[] Guid_EXC_INTERFACE_V2;
        [XmlElement("Guid_EXC_TYPE_LIBRARY")] public OEMValue[] Guid_EXC_TYPE_LIBRARY;
        [XmlElement("Guid_SERVICE_APPID")] public OEMValue[] Guid_SERVICE_APPID;
        [XmlElement("Guid_SERVICE_CONTROL_CLASS")] public OEMValue[] Guid_SERVICE_CONTROL_CLASS;
        [XmlElement("Guid_SERVICE_CONTROL_INTERFACE")] public OEMValue[] Guid_SERVICE_CONTROL_INTERFACE;
        [XmlElement("Guid_SERVICE_EVENTS_INTERFACE")] public OEMValue[] Guid_SERVICE_EVENTS_INTERFACE;
        [XmlElement("Guid_SERVICE_SETTINGS_CLASS")] public OEMValue[] Guid_SERVICE_SETTINGS_CLASS;
        [XmlElement("Guid_SERVICE_SETTINGS_INTERFACE")] public OEMValue[] Guid_SERVICE_SETTINGS_INTERFACE;
        [XmlElement("Guid_SERVICE_TYPE_LIBRARY")] public OEMValue[] Guid_SERVICE_TYPE_LIBRARY;
        [XmlElement("Guid_SQL_APPID")] public OEMValue[] Guid_SQL_APPID;
        [XmlElement("Guid_SQL_CLASS")] public OEMValue[] Guid_SQL_CLASS;
        [XmlElement("Guid_SQL_INTERFACE_V1")] public OEMValue[] Guid_SQL_INTERFACE_V1;
        [XmlElement("Guid_SQL_INTERFACE_V2")] public OEMValue[] Guid_SQL_INTERFACE_V2;
        [XmlElement("Guid_SQL_TYPE_LIBRARY")] public OEMValue[] Guid_SQL_TYPE_LIBRARY;
        [XmlElement("Guid_SYS_APPID")] public OEMValue[] Guid_SYS_APPID;
        [XmlElement("Guid_SYS_CLASS")] public OEMValue[] Guid_SYS_CLASS;
        [XmlElement("Guid_SYS_INTERFACE")] public OEMValue[] Guid_SYS_INTERFACE;
        [XmlElement("Guid_SYS_TYPE_LIBRARY")] public OEMValue[] Guid_SYS_TYPE_LIBRARY;
        /// <summary>
        /// The two interface version numbers sit among the Guid elements and use the same OEMValue
        /// shape.
        /// </summary>
        [XmlElement("Interface_VERSIONMAJOR")] public OEMValue[] Interface_VERSIONMAJOR;
        [XmlElement("Interface_VERSIONMINOR")] public OEMValue[] Interface_VERSIONMINOR;
    }

    public class OEMIniFilesAddKey
    {
        [XmlAttribute] public string file;
        [XmlAttribute] public string section;
        [XmlAttribute] public string key;
        [XmlAttribute] public string value;
    }

    public class OEMLanguagesLanguage
    {
        [XmlAttribute] public string id;
    }

    public class OEMLicense
    {
        /// <summary>
        /// License holds child elements, each an array of leaf objects, and also plain string
        /// attributes on the License element itself, such as displayLicenseKey.
        /// </summary>
        [XmlElement("ActivationKey")] public OEMValue[] ActivationKey;
        [XmlElement("Backup")] public OEMEnabled[] Backup;
        [XmlElement("Copy")] public OEMEnabled[] Copy;
        /// <summary>
        /// DefaultEvalTime is the only element that uses OEMDays, so its setting is read from a
        /// days attribute.
        /// </summary>
        [XmlElement("DefaultEvalTime")] public OEMDays[] DefaultEvalTime;
        [XmlElement("DisasterRecovery")] public OEMEnabled[] DisasterRecovery;
        [XmlElement("Exchange")] public OEMEnabled[] Exchange;
        [XmlElement("Internet")] public OEMEnabled[] Internet;
        [XmlElement("Key")] public OEMValue[] Key;
        [XmlElement("LicenseURL")] public OEMValue[] LicenseURL;
        [XmlElement("LocalBackup")] public OEMEnabled[] LocalBackup;
        [XmlElement("MagneticDisk")] public OEMEnabled[] MagneticDisk;
        [XmlElement("Name")] public OEMValue[] Name;
        [XmlElement("NetworkDevices")] public OEMEnabled[] NetworkDevices;
        [XmlElement("NovaNetWEB")] public OEMEnabled[] NovaNetWEB;
        [XmlElement("OptInEmailMarketing")] public OEMValue[] OptInEmailMarketing;
        [XmlElement("Optical")] public OEMEnabled[] Optical;
        [XmlElement("RegistrationInformationRequired")] public OEMValue[] RegistrationInformationRequired;
        [XmlElement("RemovableDevices")] public OEMEnabled[] RemovableDevices;
        [XmlElement("SQL")] public OEMEnabled[] SQL;
        [XmlElement("ServerOS")] public OEMEnabled[] ServerOS;
        [XmlElement("SilentActivationEnabled")] public OEMValue[] SilentActivationEnabled;
        [XmlElement("SuppressOnlineActivation")] public OEMValue[] SuppressOnlineActivation;
        [XmlElement("SuppressRegistrationDialog")] public OEMValue[] SuppressRegistrationDialog;
        [XmlElement("Tape")] public OEMEnabled[] Tape;
        [XmlElement("Type")] public OEMValue[] Type;
        [XmlElement("UsePreviousLicenseKey")] public OEMValue[] UsePreviousLicenseKey;
        [XmlElement("UsePreviousRegistrationOptin")] public OEMValue[] UsePreviousRegistrationOptin;
        [XmlElement("VirtualMachines")] public OEMEnabled[] VirtualMachines;
        /// <summary>
        /// These attributes belong to the License element, not to its children; a missing attribute
        /// leaves its field null.
        /// </summary>
        [XmlAttribute] public string displayLicenseExpiration;
        [XmlAttribute] public string displayLicenseKey;
        [XmlAttribute] public string displayRemainingEvaluationDaysNotification;
        [XmlAttribute] public string exchangeSingleMailboxRestore;
        [XmlAttribute] public string exchangeSingleMailboxRestoreNumberOfMailboxes;
        [XmlAttribute] public string virtualMachineReplication;
        [XmlAttribute] public string virtualMachineSingleFileRestore;
    }

    public class OEMOptionsAgentService
    {
        /// <summary>
        /// AgentService settings are all attributes of one element; serverPort and startMode are
        /// kept as text.
        /// </summary>
        [XmlAttribute] public string defaultSubscriptionGroup;
        [XmlAttribute] public string enabled;
        [XmlAttribute] public string serverAddress;
        [XmlAttribute] public string serverPort;
        [XmlAttribute] public string start;
        [XmlAttribute] public string startMode;
    }

    public class OEMOptions
    {
        [XmlElement("AgentService")] public OEMOptionsAgentService[] AgentService;
        [XmlElement("DisasterRecovery")] public OEMEnabled[] DisasterRecovery;
        /// <summary>
        /// supportTab is an attribute of Options, alongside the AgentService and DisasterRecovery
        /// child elements.
        /// </summary>
        [XmlAttribute] public string supportTab;
    }

    public class OEMPlatformsPlatform
    {
        [XmlAttribute] public string id;
    }

    public class OEMPlugins
    {
        /// <summary>
        /// The three named plugins are child elements with an enabled attribute, while the other
        /// plugin settings are attributes of the Plugins element.
        /// </summary>
        [XmlElement("Exchange")] public OEMEnabled[] Exchange;
        [XmlElement("SQL")] public OEMEnabled[] SQL;
        [XmlElement("VMware")] public OEMEnabled[] VMware;
        [XmlAttribute] public string advancedVirtualDashboard;
        [XmlAttribute] public string enableExchangeSingleMailboxRestoreDownloadLink;
        [XmlAttribute] public string extendedFileSystemDriver;
        [XmlAttribute] public string virtualDiskMountService;
        [XmlAttribute] public string virtualDiskMountServiceName;
        [XmlAttribute] public string virtualDiskMountServicePort;
        [XmlAttribute] public string vmwareVirtualStorageDriver;
    }

    public class OEMScriptsScript
    {
        [XmlAttribute] public string name;
    }

    public class OEMSetup
    {
        /// <summary>
        /// DownloadSite uses OEMAddr and the other two use OEMGuid, so each value comes from an
        /// addr or guid attribute.
        /// </summary>
        [XmlElement("DownloadSite")] public OEMAddr[] DownloadSite;
        [XmlElement("GuidComponentPrefix")] public OEMGuid[] GuidComponentPrefix;
        [XmlElement("UpgradeCode")] public OEMGuid[] UpgradeCode;
        [XmlAttribute] public string includeUsageTracking;
    }

    public class OEMWebLinkslink_webPurchase
    {
        [XmlAttribute] public string addr;
        [XmlAttribute] public string displayLinkInHelpMenu;
    }

    public class OEMWebLinks
    {
        [XmlElement("link_companyURL")] public OEMAddr[] link_companyURL;
        [XmlElement("link_webContactSupport")] public OEMAddr[] link_webContactSupport;
        [XmlElement("link_webCustomerCenter")] public OEMAddr[] link_webCustomerCenter;
        [XmlElement("link_webProductInfo")] public OEMAddr[] link_webProductInfo;
        [XmlElement("link_webPurchaseUpgrade")] public OEMAddr[] link_webPurchaseUpgrade;
        /// <summary>
        /// link_webPurchase alone has its own class, which adds displayLinkInHelpMenu to addr; the
        /// other links use plain OEMAddr.
        /// </summary>
        [XmlElement("link_webPurchase")] public OEMWebLinkslink_webPurchase[] link_webPurchase;
        [XmlElement("link_webRegister")] public OEMAddr[] link_webRegister;
        [XmlElement("link_webUpdates")] public OEMAddr[] link_webUpdates;
        /// <summary>
        /// uninstallUri is an attribute of WebLinks, separate from the link elements inside it.
        /// </summary>
        [XmlAttribute] public string uninstallUri;
    }

    /// <summary>
    /// The one-attribute leaf types below are reused throughout, and the class sets which attribute
    /// is read: &lt;X value="5"/&gt; gives "5" here, but an X mapped to OEMName would leave name
    /// null.
    /// </summary>
    public class OEMValue
    {
        [XmlAttribute] public string value;
    }

    public class OEMInfo
    {
        [XmlAttribute] public string info;
    }

    public class OEMName
    {
        [XmlAttribute] public string name;
    }

    public class OEMEnabled
    {
        /// <summary>
        /// enabled is kept as text and is neither checked nor converted here.
        /// </summary>
        [XmlAttribute] public string enabled;
    }

    public class OEMDays
    {
        [XmlAttribute] public string days;
    }

    public class OEMAddr
    {
        [XmlAttribute] public string addr;
    }

    public class OEMGuid
    {
        [XmlAttribute] public string guid;
    }
}
