// Stand-in for ZetaLongPaths.Native.FileAttributes (ZetaLongPaths library): the Win32 file attribute
// flags, same bit values as System.IO.FileAttributes; only the member callers name is listed.
using System;

namespace ZetaLongPaths.Native
{
    [Flags]
    public enum FileAttributes
    {
        Readonly = 0x00000001
    }
}
