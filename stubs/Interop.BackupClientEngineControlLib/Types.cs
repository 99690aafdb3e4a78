// Stands in for the structures and enumerations of the backup engine's COM type library
// (BackupClientEngineControlLib), with the fields and members the agent and ALVONO use.
using System;
using System.Runtime.InteropServices;

namespace BackupClientEngineControlLib
{
    /// <summary>A handle of an engine object (a device driver instance, a media set).</summary>
    [Serializable]
    public struct Instance
    {
        public int hHandle;
    }

    /// <summary>The engine's id of a device, media, session or object.</summary>
    [Serializable]
    public struct SdsId
    {
        public long id;
    }

    public struct SdsFind
    {
        public int hFind;
    }

    public struct SdsStore
    {
        public int hStore;
    }

    public struct Dword
    {
        public uint value;
    }

    public enum NsMediaType
    {
        NS_REMOVABLE_DISK = 1,
        NS_FIXED_DISK = 2,
        NS_CDDVD = 3,
        NS_DVD = 5,
        NS_NETWORK_PATH = 6,
        NS_NNWEB = 8,
        NS_GRID = 9,
        NS_SYNC_DISK = 10,
        NS_NETWORK_DISK = 16
    }

    /// <summary>The media types of the engine's device drivers: the same numbers as NsMediaType.</summary>
    public enum SDSMediaTypes
    {
        SDS_NETWORK_DISK = NsMediaType.NS_NETWORK_DISK,
        SDS_NNWEB = NsMediaType.NS_NNWEB
    }

    public enum CMCDeviceClass
    {
        XSP = 1,
        NETWORK = 2
    }

    public enum NsDeviceResult
    {
        NS_FAILURE = 0,
        NS_SUCCESS = 1
    }

    public enum EncryptionTypes : uint
    {
        None = 0,
        KeyBased256 = 3
    }

    /// <summary>The job types the engine records in its job log (log.dbx "jobtype").</summary>
    public enum BackupEngineJobType
    {
        Backup = 1,
        Restore = 3,
        Consolidate = 9,
        ConsolidateNEW = 10,
        UniversalRestore = 11,
        VmFileLevelRestore = 12,
        SyntheticBackup = 13
    }

    public enum JobType
    {
        JOB_BACKUP = 1,
        JOB_RESTORE = 3
    }

    public enum JobStateCode
    {
        Inactive = 0,
        Running = 1,
        StopPending = 3
    }

    public enum JobStopCode
    {
        NS_STOP_IMMEDIATELY = 0
    }

    public enum SchedMode
    {
        SM_NONE = 0,
        SM_RUN_ONCE = 1
    }

    public enum StoreOpenMode
    {
        SM_QUERY = 0
    }

    public enum SettingsType
    {
        ST_UNQUALIFIFED = 0
    }

    public enum SecurityMode
    {
        noACL = 0,
        useACL = 1,
        NS_RESTORE_NOSECURITY = 2,
        NS_RESTORE_SECURITY = 3
    }

    public enum EmptyFolderMode
    {
        NS_RESTORE_NOEMPTYFOLDER = 0,
        NS_RESTORE_EMPTYFOLDER = 1
    }

    /// <summary>What a restore does with a file that exists: the numbers of the policy's RestoreFileExist.</summary>
    public enum OverwriteMode
    {
        NoOverwrite = 0,
        OverwriteOlderTarget = 1,
        OverwriteAlways = 2
    }

    /// <summary>Where a restore writes: the numbers of the policy's RestoreLocation.</summary>
    public enum RestoreLocation
    {
        RestoreToOriginal = 0,
        RestoreToRedirectPath = 1
    }

    public enum RestoreFinalizeDatabase
    {
        MoreDataToRestore = 0,
        FinalizeDatabaseRestore = 1
    }

    public enum LogNotification
    {
        NotifyIfMessageErrorsorWarnings = 0,
        NotifyIfErrorsOrWarnings = 1,
        NotifyIfErrors = 2,
        NotifyAlways = 3
    }

    public enum VirusMode
    {
        virusOff = 0,
        virusOn = 1,
        NS_VSCAN_DISABLED = virusOff,
        NS_VSCAN_ENABLED = virusOn
    }

    public enum VirusAction
    {
        virusActionContinue = 0,
        virusActionSkip = 1,
        NS_VACTION_IGNORE = virusActionContinue,
        NS_VACTION_QUARANTINE = virusActionSkip
    }

    public enum CompressionMode { noCompression = 0, compression = 1 }

    public enum EjectMode { noEject = 0, eject = 1 }

    public enum OpenFileMode { noOpenFile = 0, openFileAgent = 1 }

    public enum EncryptionMode { noEncrypt = 0, encrypt = 1 }

    public enum VerifyMode { noVerify = 0, verify = 1 }

    public enum DrEncodingType
    {
        DrUnencoded = 0,
        DrEncrypted = 1
    }

    public enum DrImageType
    {
        DrImgUnknown = 0
    }

    public struct NS_DEVICE
    {
        public ushort[] name;
        public ushort[] filesys;
        public ushort[] classId;
        public NsMediaType devtype;
        public long totspace;
        public long freespace;
        public Instance hSDD;
        public SdsId deviceId;
    }

    public struct NS_DEVICES
    {
        public int numDevices;
        public NS_DEVICE[] device;
    }

    /// <summary>A device's configuration packet; its layout is NetworkDeviceData or XSP_DEVICEDATA.</summary>
    public struct NS_DEVICE_DATA
    {
        public int version;
        public byte[] data;
    }

    public struct NS_ADDDEVICE
    {
        public NsMediaType mediaType;
        public Instance hSDD;
    }

    public struct NS_ADDDEVICES
    {
        public int numTypes;
        public NS_ADDDEVICE[] type;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct NetworkDeviceData
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string DeviceName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 520)] public string Path;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string Domain;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string Username;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string Password;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct XSP_DEVICEDATA
    {
        public uint DeviceType;
        public uint IsValid;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string DeviceId;
        public uint DwTest;
        public uint EncryptionType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string DeviceName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string RootPath;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string IPAddress;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string UserName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string Password;
        public byte SpecifyCredentials;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string SecretKey;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string SecretKeyHint;
        public byte SpecifySecretKey;
        public byte ForceUsePasswordForKey;
        public byte ForceSetSecretKey;
        public byte ForceDESEncryption;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string BackupDir;
        public byte SendDeletedFiles;
        public uint SecretBlockBackup;
        public byte BandwidthLimited;
        public uint BandwidthValue;
        public uint ThrottleValue;
        public uint ServerPort;
    }

    public struct NS_JOBSTATUS
    {
        public JobStateCode state;
        public JobType JobType;
        public ushort[] jobName;
        public ushort[] device;
        public ushort[] filename;
        public ushort[] status;
        public long bytes_selected;
        public long bytes_processed;
        public long bytesSkipped;
        public long files_selected;
        public long files_processed;
        public long filesSkipped;
        public long filesize;
        public long elapsedTime;
        public long estimatedRemaining;
        public long estimatedCompletion;
        public long transferRate;
    }

    public struct NS_JOBINFO
    {
        public ushort[] scriptPath;
        public int jobId;
        public int schId;
        public int removeOnComplete;
    }

    public struct NS_LOG_INFO
    {
        public int logId;
    }

    public struct NS_SCHEDULE
    {
        public int id;
        public ushort[] schName;
        public ushort[] runAs;
        public ushort[] scriptPath;
        public SchedMode schMode;
        public long startTime;
        public int intervalSeconds;
        public int intervalMinutes;
        public int intervalHours;
        public int intervalDays;
        public int intervalWeeks;
        public int intervalMonths;
        public int dayNumber;
        public int[] dayOfWeekMask;
    }

    public struct NS_REG_INFO
    {
        public int regHasStartedTrial;
        public long regStartTrialTime;
    }

    public struct NS_LIC_INFO
    {
        public byte localBackup;
    }

    public struct NS_MEDIAINFO
    {
        public ushort[] mediaName;
        public long creationTime;
        public int volID;
        public int bIsDeviceValid;
        public ushort[] deviceClassId;
        public ushort[] deviceName;
        public ushort[] deviceUnit;
        public SdsId deviceId;
    }

    public struct NS_SESSIONINFO
    {
        public ushort[] backupSetName;
        public long creationTime;
        public int volID;
        public int setID;
        public long iTotalFiles;
        public long iTotalBytes;
        public int bEncrypted;
    }

    public struct NS_OBJECTINFO
    {
        public ushort[] name;
        public int isContainer;
        public long size;
        public long modifyTime;
    }

    public struct NS_FILTER
    {
        public int ExcludeMaskEnable;
        public ushort[] ExcludeMask;
        public int IncludeMaskEnable;
        public ushort[] IncludeMask;
        public int MaximumSizeEnable;
        public long MaximumSize;
        public int MinimumSizeEnable;
        public long MinimumSize;
        public int ExcludeAttributesEnable;
        public uint ExcludeAttributes;
        public int AccessDateMaximumEnable;
        public long AccessDateMaximum;
        public int AccessDateMinimumEnable;
        public long AccessDateMinimum;
        public int ModifyDateMaximumEnable;
        public long ModifyDateMaximum;
        public int ModifyDateMinimumEnable;
        public long ModifyDateMinimum;
        public int CreateDateMaximumEnable;
        public long CreateDateMaximum;
        public int CreateDateMinimumEnable;
        public long CreateDateMinimum;
    }
}
