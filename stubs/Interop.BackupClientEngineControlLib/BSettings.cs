// Stands in for the backup engine's script settings object (BackupClientEngineControlLib.BSettings / BSettingsClass):
// the job script the engine runs, saved to and loaded from a file.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BackupClientEngineControlLib
{
    public interface BSettings
    {
        JobType Settings_JobType { get; set; }
        string Settings_SecretKey { get; set; }
        SdsId Settings_MediaId { get; set; }
        string Settings_MediaName { get; set; }
        int Settings_MediaLogicalId { get; set; }
        SdsId Settings_SessionId { get; set; }
        string Settings_SessionName { get; set; }
        int Settings_SessionLogicalId { get; set; }
        SdsId Settings_DeviceId { get; set; }
        string Settings_DeviceClassId { get; set; }
        string Settings_DeviceName { get; set; }
        string Settings_DeviceUnit { get; set; }
        string Settings_DeviceDomain { get; set; }
        string Settings_DeviceUsername { get; set; }
        string Settings_DevicePassword { get; set; }
        SecurityMode Settings_RestoreACL { get; set; }
        EmptyFolderMode Settings_RestoreEmptyFolder { get; set; }
        OverwriteMode Settings_RestoreFileExist { get; set; }
        RestoreLocation Settings_RestoreLocation { get; set; }
        string Settings_RestoreRedirect { get; set; }
        RestoreFinalizeDatabase Settings_RestoreFinalize { get; set; }
        string Settings_RestoreRunBefore { get; set; }
        string Settings_RestoreRunAfter { get; set; }
        SecurityMode Settings_BackupACL { get; set; }
        CompressionMode Settings_BackupCompressFiles { get; set; }
        EjectMode Settings_BackupEjectMedia { get; set; }
        OpenFileMode Settings_BackupEnableVSS { get; set; }
        EncryptionMode Settings_BackupEncryptFiles { get; set; }
        VerifyMode Settings_BackupVerify { get; set; }
        int Settings_BackupType { get; set; }
        int Settings_BackupWriteMode { get; set; }
        string Settings_BackupRunBefore { get; set; }
        string Settings_BackupRunAfter { get; set; }
        int Settings_ChunkSize { get; set; }
        int Settings_EmailLog { get; set; }
        int Settings_EmailLogAttachment { get; set; }
        LogNotification Settings_LogNotifyOpt { get; set; }
        int Settings_LogWriteOpt { get; set; }
        int Settings_PrintLog { get; set; }
        VirusMode Settings_VirusEnabled { get; set; }
        VirusAction Settings_VirusAction { get; set; }
        int Settings_RunAsLoggedIn { get; set; }
        string Settings_RunAsUser { get; set; }
        string Settings_RunAsDomain { get; set; }
        string Settings_RunAsPassword { get; set; }
        string Settings_send_to { get; set; }
        string Settings_send_cc { get; set; }
        string Settings_send_name { get; set; }
        string Settings_send_from { get; set; }
        string Settings_SMTP_host { get; set; }
        int Settings_iAuth { get; set; }
        string Settings_username { get; set; }
        string Settings_passwd { get; set; }
        int Settings_iRetry { get; set; }
        int Settings_iTimeInt { get; set; }
        int Settings_iPort { get; set; }
        int Settings_iUseSSL { get; set; }
        int Settings_SelectedPathCount { get; }
        string Settings_SelectedPaths(int index);
        void Settings_Select(string path);
        void Settings_Deselect(string path);
        void Settings_WriteFilter(ref NS_FILTER filter);
        void Settings_ReadFilter(out NS_FILTER filter);
        void Settings_SaveScript(string scriptPath);
        void Settings_SaveScript(string scriptPath, SettingsType settingsType);
        void Settings_LoadScript(string scriptPath);
    }

    /// <summary>A job script: what to back up or restore, where to, and how.</summary>
    [DataContract(Namespace = "")]
    public class BSettingsClass : BSettings
    {
        [DataMember] public JobType Settings_JobType { get; set; }
        [DataMember] public string Settings_SecretKey { get; set; }
        [DataMember] public SdsId Settings_MediaId { get; set; }
        [DataMember] public string Settings_MediaName { get; set; }
        [DataMember] public int Settings_MediaLogicalId { get; set; }
        [DataMember] public SdsId Settings_SessionId { get; set; }
        [DataMember] public string Settings_SessionName { get; set; }
        [DataMember] public int Settings_SessionLogicalId { get; set; }
        [DataMember] public SdsId Settings_DeviceId { get; set; }
        [DataMember] public string Settings_DeviceClassId { get; set; }
        [DataMember] public string Settings_DeviceName { get; set; }
        [DataMember] public string Settings_DeviceUnit { get; set; }
        [DataMember] public string Settings_DeviceDomain { get; set; }
        [DataMember] public string Settings_DeviceUsername { get; set; }
        [DataMember] public string Settings_DevicePassword { get; set; }
        [DataMember] public SecurityMode Settings_RestoreACL { get; set; }
        [DataMember] public EmptyFolderMode Settings_RestoreEmptyFolder { get; set; }
        [DataMember] public OverwriteMode Settings_RestoreFileExist { get; set; }
        [DataMember] public RestoreLocation Settings_RestoreLocation { get; set; }
        [DataMember] public string Settings_RestoreRedirect { get; set; }
        [DataMember] public RestoreFinalizeDatabase Settings_RestoreFinalize { get; set; }
        [DataMember] public string Settings_RestoreRunBefore { get; set; }
        [DataMember] public string Settings_RestoreRunAfter { get; set; }
        [DataMember] public SecurityMode Settings_BackupACL { get; set; }
        [DataMember] public CompressionMode Settings_BackupCompressFiles { get; set; }
        [DataMember] public EjectMode Settings_BackupEjectMedia { get; set; }
        [DataMember] public OpenFileMode Settings_BackupEnableVSS { get; set; }
        [DataMember] public EncryptionMode Settings_BackupEncryptFiles { get; set; }
        [DataMember] public VerifyMode Settings_BackupVerify { get; set; }
        [DataMember] public int Settings_BackupType { get; set; }
        [DataMember] public int Settings_BackupWriteMode { get; set; }
        [DataMember] public string Settings_BackupRunBefore { get; set; }
        [DataMember] public string Settings_BackupRunAfter { get; set; }
        [DataMember] public int Settings_ChunkSize { get; set; }
        [DataMember] public int Settings_EmailLog { get; set; }
        [DataMember] public int Settings_EmailLogAttachment { get; set; }
        [DataMember] public LogNotification Settings_LogNotifyOpt { get; set; }
        [DataMember] public int Settings_LogWriteOpt { get; set; }
        [DataMember] public int Settings_PrintLog { get; set; }
        [DataMember] public VirusMode Settings_VirusEnabled { get; set; }
        [DataMember] public VirusAction Settings_VirusAction { get; set; }
        [DataMember] public int Settings_RunAsLoggedIn { get; set; }
        [DataMember] public string Settings_RunAsUser { get; set; }
        [DataMember] public string Settings_RunAsDomain { get; set; }
        [DataMember] public string Settings_RunAsPassword { get; set; }
        [DataMember] public string Settings_send_to { get; set; }
        [DataMember] public string Settings_send_cc { get; set; }
        [DataMember] public string Settings_send_name { get; set; }
        [DataMember] public string Settings_send_from { get; set; }
        [DataMember] public string Settings_SMTP_host { get; set; }
        [DataMember] public int Settings_iAuth { get; set; }
        [DataMember] public string Settings_username { get; set; }
        [DataMember] public string Settings_passwd { get; set; }
        [DataMember] public int Settings_iRetry { get; set; }
        [DataMember] public int Settings_iTimeInt { get; set; }
        [DataMember] public int Settings_iPort { get; set; }
        [DataMember] public int Settings_iUseSSL { get; set; }

        /// <summary>Selected ("+path") and deselected ("-path") paths, in the order given.</summary>
        [DataMember] public List<string> Selections { get; set; } = new List<string>();

        [DataMember] public NS_FILTER Filter { get; set; }

        /// <summary>The environment variable table the script's "$Env Variable.item.N$" tokens refer to.</summary>
        [DataMember] public List<string> EnvironmentVariables { get; set; } = new List<string>();

        public int Settings_SelectedPathCount
        {
            get { return Selections.Count; }
        }

        public string Settings_SelectedPaths(int index)
        {
            return Selections[index].Substring(1);
        }

        public void Settings_Select(string path)
        {
            Selections.Add("+" + path);
        }

        public void Settings_Deselect(string path)
        {
            Selections.Add("-" + path);
        }

        public void Settings_WriteFilter(ref NS_FILTER filter)
        {
            Filter = filter;
        }

        public void Settings_ReadFilter(out NS_FILTER filter)
        {
            filter = Filter;
        }

        public void Settings_SaveScript(string scriptPath)
        {
            Settings_SaveScript(scriptPath, SettingsType.ST_UNQUALIFIFED);
        }

        public void Settings_SaveScript(string scriptPath, SettingsType settingsType)
        {
            Engine.SaveScript(scriptPath, this);
        }

        public void Settings_LoadScript(string scriptPath)
        {
            var loaded = Engine.LoadScript(scriptPath);
            foreach (var property in typeof(BSettingsClass).GetProperties())
            {
                if (property.CanWrite)
                {
                    property.SetValue(this, property.GetValue(loaded));
                }
            }
        }
    }
}
