namespace LicenseServer.Web.Services.LicenseRegistration {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ComplexObject", Namespace="http://schemas.datacontract.org/2004/07/System.Data.Entity.Core.Objects.DataClas" +
        "ses", IsReference=true)]
    internal class ComplexObject : StructuralObject {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="OrderItem", Namespace="http://schemas.datacontract.org/2004/07/LicenseServer.BL", IsReference=true)]
    internal class OrderItem : ComplexObject {
    }
}
