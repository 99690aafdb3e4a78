/*
 * Backup source kinds as byte flags: each constant is a distinct power of two, so several can be
 * OR-ed into one mask.
 */
namespace ManagementServer.Common
{
    public class BackupSourceObjectTypes
    {
        public const byte DriveLetters = 0x01;
        public const byte SQL = 0x02;
        public const byte Exchange = 0x04;
        public const byte SystemState = 0x08;
        public const byte Network = 0x10;
        public const byte Disks = 0x20;
        public const byte BaseImageFile = 0x40;

    }
}
