namespace ManagementServer.DataEntities
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    /// <summary>
    /// There are no comments for application_settings in the schema.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class application_settings
    {
        #region Primitive Properties

        /// <summary>
        /// There are no comments for Property SettingId in the schema.
        /// </summary>
        public virtual long SettingId
        {
            get;
            set;
        }
    
        /// <summary>
        /// There are no comments for Property SettingName in the schema.
        /// </summary>
        public virtual string SettingName
        {
            get;
            set;
        }
    
        /// <summary>
        /// There are no comments for Property SettingValue in the schema.
        /// </summary>
        public virtual string SettingValue
        {
            get;
            set;
        }

        #endregion
    }
}
