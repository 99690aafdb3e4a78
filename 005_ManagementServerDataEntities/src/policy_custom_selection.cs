namespace ManagementServer.DataEntities
{
    [System.CodeDom.Compiler.GeneratedCode("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class policy_custom_selection
    {
        public virtual long PolicyId { get; set; }
        public virtual long CustomSelectionId { get; set; }
    }
}
