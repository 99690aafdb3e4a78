/*
 * Lists two size units, bytes and gigabytes; Bytes is the enum's default zero value.
 */
namespace ManagementServer.Common
{
    public enum FileSizeType
    {
        Bytes,
        Gigabytes
    }
}
