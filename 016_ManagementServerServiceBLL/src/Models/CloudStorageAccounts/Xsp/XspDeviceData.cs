/*
 * Fixed-layout device record whose fields sit in declaration order with ANSI strings, turned into
 * raw bytes by ToByteArray. Each string is marshaled into an inline buffer of SizeConst
 * characters, so reordering fields or changing a size moves every later offset in the byte image.
 */
using System.Runtime.InteropServices;

namespace ManagementServer.Service.BLL.Models.CloudStorageAccounts.Xsp
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct XspDeviceData
    {
        public uint DeviceType;
        public uint IsValid;
        /// <summary>
        /// ByValTStr keeps one slot for the terminating null, so DeviceId holds at most 15
        /// characters and longer values are cut.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string DeviceId;
        public uint DwTest;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string DeviceName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string RootPath;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string IPAddress;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string UserName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Password;

        public byte SpecifyCredentials;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string SecretKey;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string SecretKeyHint;

        public uint EncryptionType;
        public byte SpecifySecretKey;
        public byte ForceUsePasswordForKey;
        public byte ForceSetSecretKey;
        public byte ForceDESEncryption;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string BackupDir;

        public byte SendDeletedFiles;
        public uint SecretBlockBackup;

        public byte BandwidthLimited;
        public uint BandwidthValue;
        public uint ThrottleValue;

        public uint ServerPort;

        /// <summary>
        /// The struct's bytes in its native layout, as the engine reads the device data.
        /// </summary>
        public byte[] ToByteArray()
        {
            // SizeOf gives the native size, including any padding inserted before uint fields that
            // follow byte fields.
            var len = Marshal.SizeOf(this);
            var arr = new byte[len];
            var ptr = Marshal.AllocHGlobal(len);
            try
            {
                // Passes false because the fresh buffer holds no earlier structure whose strings
                // would need freeing.
                Marshal.StructureToPtr(this, ptr, false);
                Marshal.Copy(ptr, arr, 0, len);
            }
            finally
            {
                // Runs even if marshaling throws, so the unmanaged block is released either way.
                Marshal.FreeHGlobal(ptr);
            }

            return arr;
        }
    }
}
