namespace ManagementServer.Service.Client.ManagementService {
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="OperatingSystemProductType", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Common")]
    public enum OperatingSystemProductType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Workstation = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute(Value="Domain Controller")]
        DomainController = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Server = 3,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="QuotaStatus", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Common")]
    public enum QuotaStatus : byte {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoQuota = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OverQuota = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AtQuota = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NearQuota = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BelowQuota = 4,
    }
}
