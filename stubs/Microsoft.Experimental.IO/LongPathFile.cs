// Stand-in for Microsoft.Experimental.IO.LongPathFile (long path library): opens a file through System.IO.
using System.IO;

namespace Microsoft.Experimental.IO
{
    public static class LongPathFile
    {
        public static FileStream Open(string path, FileMode mode, FileAccess access) => new FileStream(path, mode, access);
    }
}
