namespace ManagementServer.DataEntities
{
    [System.CodeDom.Compiler.GeneratedCode("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class user_groups
    {
        public virtual long UserId { get; set; }
        public virtual long GroupId { get; set; }
    }
}
