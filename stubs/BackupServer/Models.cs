// Stands in for the entity types of the remote backup-server web application (EDM namespace
// WebApplication.Models) that 010's generated OData context reads and writes.
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace WebApplication.Models
{
    public class Group
    {
        public long GroupId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Status { get; set; }
        public string QuotaSetting { get; set; }
        public int QuotaMegs { get; set; }
        public short NearQuotaPercent { get; set; }
        public string NearQuotaAction { get; set; }
        public string AtQuotaAction { get; set; }
        public short OverQuotaPercent { get; set; }
        public string OverQuotaAction { get; set; }
        public string RedundantFileListPath { get; set; }
        public long? LicenseId { get; set; }
        public int NumberOfUsers { get; set; }
        public long NumberOfComputers { get; set; }
        public long? UsedBytes { get; set; }
    }

    public class Storage
    {
        public long StorageId { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public bool Enabled { get; set; }
        public int Rank { get; set; }
    }

    /// <summary>
    /// One key of a section of the server's ini file, with the values it is given there.
    /// </summary>
    public class IniFileEntry
    {
        // The key is (Section, Key) in this order (by HasKey the key properties would be named in alphabetical order).
        [System.ComponentModel.DataAnnotations.Key, Column(Order = 0)]
        public string Section { get; set; }
        [System.ComponentModel.DataAnnotations.Key, Column(Order = 1)]
        public string Key { get; set; }
        public List<string> Values { get; set; } = new List<string>();
    }

    public class User
    {
        public long UserId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string HashedPassword { get; set; }
        public string AccountStatus { get; set; }
        public bool Enabled { get; set; }
        public long GroupId { get; set; }
        public Group Group { get; set; }
        public string LicenseStatus { get; set; }
        public bool MasterKeyAccess { get; set; }
        public short NumComputers { get; set; }
        public bool MultCompAllowed { get; set; }
        public bool MultStorageEnabled { get; set; }
        public string QuotaSetting { get; set; }
        public int QuotaMegs { get; set; }
        public short NearQuotaPercent { get; set; }
        public string NearQuotaAction { get; set; }
        public string AtQuotaAction { get; set; }
        public short OverQuotaPercent { get; set; }
        public string OverQuotaAction { get; set; }
        public short PrevRestoreWindowLen { get; set; }
        public string PrevRestoreWindowType { get; set; }
        public long PrimaryStorageId { get; set; }
        public Storage Storage { get; set; }
        public string UserDataDir { get; set; }
        public long UsedDiskBytes { get; set; }
        public DateTimeOffset? LastBackupDate { get; set; }
        public DateTimeOffset? TerminationDate { get; set; }
    }

    public class ApfComputerAccount
    {
        public long ComputerAccId { get; set; }
        public long UserId { get; set; }
        public User User { get; set; }
        public string ComputerName { get; set; }
        public string FriendlyName { get; set; }
        public DateTimeOffset Created { get; set; }
        public DateTimeOffset Modified { get; set; }
    }
}
