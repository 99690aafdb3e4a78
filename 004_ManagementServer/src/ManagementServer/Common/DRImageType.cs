/*
 * Integer codes for disk image modes: used sectors only, forensic, or forensic direct.
 */
namespace ManagementServer.Common
{
    public class DRImageType
    {
        public const int UsedSectors = 0;
        public const int Forensic = 1;
        public const int ForensicDirect = 2;
    }
}
