// Stands in for the NETShares library's share enumeration (ShareCollection, Share), which lists a server's shares
// through netapi32's NetShareEnum. There is no netapi32 here, so no server's shares can be enumerated.
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace NETShares
{
    /// <summary>A shared resource of a server.</summary>
    public class Share
    {
        public Share(string server, string netName, bool isFileSystem)
        {
            Server = server;
            NetName = netName;
            IsFileSystem = isFileSystem;
        }

        public string Server { get; private set; }

        public string NetName { get; private set; }

        /// <summary>Whether the share is a disk share whose files can be listed.</summary>
        public bool IsFileSystem { get; private set; }

        /// <summary>The share's root folder, \\server\share.</summary>
        public DirectoryInfo Root
        {
            get { return new DirectoryInfo(string.Format(@"\\{0}\{1}", Server, NetName)); }
        }

        public override string ToString()
        {
            return string.Format(@"\\{0}\{1}", Server, NetName);
        }
    }

    public class ShareCollection : IEnumerable<Share>
    {
        private readonly List<Share> shares = new List<Share>();

        /// <summary>
        /// The shares of a server, or null when they cannot be enumerated, as here, where no netapi32 answers.
        /// </summary>
        public static ShareCollection GetShares(string server)
        {
            return null;
        }

        public IEnumerator<Share> GetEnumerator()
        {
            return shares.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
