namespace BackupClientEngineControlLib {
    
    
    /// <summary>
    ///Enumeration containing types of backups for DR
    ///</summary>
    /// <completionlist cref="DRBkpType"/>
    public enum DRBkpType {
        BkpFull = 0,
        BkpDiff = 1,
        BkpIncr = 2,
    }
    
    /// <summary>
    ///Enumeration containing types of images for DR
    ///</summary>
    /// <completionlist cref="DRImgType"/>
    public enum DRImgType {
        UsedSectors = 0,
        Forensic = 1,
        ForensicDirect = 2,
        /// <summary>
        /// ImgUnknown and ImgError are values of this type alongside the real image kinds.
        /// </summary>
        ImgUnknown = 3,
        ImgError = 4,
    }
    
    /// <summary>
    ///Enumeration containing device types and their modes
    ///</summary>
    /// <completionlist cref="DeviceMode"/>
    public enum DeviceMode {
        /// <summary>
        /// Each member carries its own number, so source order does not matter; a value cast from
        /// 20 to 25 maps to a member here, and these numbers do not overlap the 10 and 11 in
        /// StoreMode.
        /// </summary>
        DeviceCopyTo = 25,
        DeviceCopyFrom = 24,
        DeviceRecover = 20,
        DeviceVerify = 21,
        DeviceAppend = 22,
        DeviceOverwrite = 23,
    }
    
    /// <summary>
    ///Enumeration containing different Erase modes
    ///</summary>
    /// <completionlist cref="EraseMode"/>
    public enum EraseMode {
        EraseDefault = 0,
        EraseFull = 2,
        /// <summary>
        /// Quick is 1 and Full is 2 even though Full is listed first.
        /// </summary>
        EraseQuick = 1,
    }
    
    /// <summary>
    ///Enumeration containing different Log modes
    ///</summary>
    /// <completionlist cref="LogMode"/>
    public enum LogMode {
        /// <summary>
        /// No member has the value 1, so casting 1 to LogMode yields an unnamed value.
        /// </summary>
        None = 0,
        Summary = 2,
        Detail = 3,
    }
    
    /// <summary>
    ///Enumeration containing media stores and their modes
    ///</summary>
    /// <completionlist cref="StoreMode"/>
    public enum StoreMode {
        StoreBrowse = 11,
        StoreQuery = 10,
    }
    
    /// <summary>
    ///Enumeration containing different job types
    ///</summary>
    /// <completionlist cref="jobType"/>
    public enum jobType {
        Unspecified = 0,
        Backup = 1,
        Verify = 2,
        Restore = 3,
        Import = 4,
        Copy = 5,
        DR = 6,
        Groom = 7,
        DRR = 8,
    }
}
