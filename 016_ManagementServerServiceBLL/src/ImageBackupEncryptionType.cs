/*
 * Image backup ciphers numbered 0 to 3, unlike EncryptionType, so the values don't cast across;
 * AES256 is 3 here but 11 there.
 */
namespace ManagementServer.Service.BLL
{
    public enum ImageBackupEncryptionType : byte
    {
        None = 0,
        AES128 = 1,
        AES192 = 2,
        AES256 = 3
    }
}
