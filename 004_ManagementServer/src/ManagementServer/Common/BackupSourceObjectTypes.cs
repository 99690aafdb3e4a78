/*
 * Backup source kinds as bit flags, each a distinct power of two, so SQL combined with Disks by OR
 * gives 0x22.
 */
namespace ManagementServer.Common
{
    public class BackupSourceObjectTypes
    {
        public const byte DriveLetters = 0x1; 
        public const byte SQL = 0x2; 
        public const byte Exchange = 0x4; 
        public const byte SystemState = 0x8;
        public const byte Network = 0x10;
        public const byte Disks = 0x20;
        public const byte BaseImageFile = 0x40;
    }
}
