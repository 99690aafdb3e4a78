/*
 * Disk-image modes as int constants: used sectors, plus two forensic variants.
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
