namespace ManagementServer.DataEntities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public partial class version
    {
        public virtual long VersionId { get; set; }

        public virtual string VersionNumber { get; set; }
    }
}
