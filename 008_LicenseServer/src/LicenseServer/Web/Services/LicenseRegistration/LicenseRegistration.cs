using System;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace LicenseServer.Web.Services.LicenseRegistration
{
[System.CodeDom.Compiler.GeneratedCodeAttribute("LicenseServer.Web.PostBuild", "12.2.5.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Web.Services.WebServiceBindingAttribute(Name="LicenseRegistrationSoap12", Namespace="http://alsanix.com/LicenseRegistration/")]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(LicenseInformation))]
public class LicenseRegistration : System.Web.Services.Protocols.SoapHttpClientProtocol {
    
    public LicenseRegistration() {
        this.SoapVersion = System.Web.Services.Protocols.SoapProtocolVersion.Soap12;
        this.Url = "http://localhost/LicenseRegistration.asmx";
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alsanix.com/LicenseRegistration/RegisterBackupClientLicense", RequestNamespace="http://alsanix.com/LicenseRegistration/", ResponseNamespace="http://alsanix.com/LicenseRegistration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public void RegisterBackupClientLicense(BackupClientLicenseInformation backupClientLicenseInfo, Machine machinInfo, string userName, string companyName, string emailAddress) {
        this.Invoke("RegisterBackupClientLicense", new object[] {
                    backupClientLicenseInfo,
                    machinInfo,
                    userName,
                    companyName,
                    emailAddress});
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alsanix.com/LicenseRegistration/RegisterBackupServerLicense", RequestNamespace="http://alsanix.com/LicenseRegistration/", ResponseNamespace="http://alsanix.com/LicenseRegistration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public void RegisterBackupServerLicense(BackupServerLicenseInformation backupServerLicenseInfo, Machine machinInfo, string userName, string companyName, string emailAddress) {
        this.Invoke("RegisterBackupServerLicense", new object[] {
                    backupServerLicenseInfo,
                    machinInfo,
                    userName,
                    companyName,
                    emailAddress});
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alsanix.com/LicenseRegistration/RegisterManagementServerLicense", RequestNamespace="http://alsanix.com/LicenseRegistration/", ResponseNamespace="http://alsanix.com/LicenseRegistration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public void RegisterManagementServerLicense(ManagementServerLicenseInformation managementServerLicenseInfo, Machine machinInfo, string userName, string companyName, string emailAddress) {
        this.Invoke("RegisterManagementServerLicense", new object[] {
                    managementServerLicenseInfo,
                    machinInfo,
                    userName,
                    companyName,
                    emailAddress});
    }
}
}
