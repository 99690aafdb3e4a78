/*
 * Holds restore options on top of BasePolicySettings, preset by the constructor.
 */
namespace ManagementServer.Service.BLL
{
    public class RestorePolicySettings : BasePolicySettings
    {
        /// <summary>
        /// Defaults are to restore ACLs and empty folders, always overwrite existing files, restore
        /// to the original location and finalize database restores.
        /// </summary>
        public RestorePolicySettings()
        {
            this.RestoreACL = true;
            this.RestoreEmptyFolders = true;
            this.RestoreFileExist = OverWriteMode.OverwriteAlways;
            //Original path
            this.RestoreLocation = RestoreLocation.RestoreToOriginal;
            this.RestoreRedirect = string.Empty;
            this.RestoreFinalize = RestoreFinalizeDatabase.FinalizeDatabaseRestore;
        }

        public bool RestoreACL { get; set; }
        public bool RestoreEmptyFolders { get; set; }
        public OverWriteMode RestoreFileExist { get; set; }
        public RestoreLocation RestoreLocation { get; set; }
        public string RestoreRedirect { get; set; }
        public RestoreFinalizeDatabase RestoreFinalize { get; set; }
    }
}
