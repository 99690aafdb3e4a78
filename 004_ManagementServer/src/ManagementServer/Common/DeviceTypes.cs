/*
 * Device type codes, each a distinct power of two, so FTP combined with Network by OR gives 18.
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
      
    }
}
