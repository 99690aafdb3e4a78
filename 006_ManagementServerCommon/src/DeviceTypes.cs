/*
 * Storage device kinds as int constants; each is a distinct power of two, so they can combine as
 * bit flags.
 */
namespace ManagementServer.Common
{
    public class DeviceTypes
    {
        public const int AmazonS3 = 1;
        public const int FTP = 2;
        public const int System = 4;
        public const int XSP = 8;
        public const int Network = 16;
        public const int AmazonS3Compatible = 32;
        public const int Local = 64;

    }
}
