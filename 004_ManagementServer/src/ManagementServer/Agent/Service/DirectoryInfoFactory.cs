/*
 * Creates IDirectoryInfo values by wrapping a System.IO.DirectoryInfo built from the given
 * directory name.
 */
using System;
using UnitWrappers.System.IO;

namespace ManagementServer.Agent.Service
{
    /// <summary>
    /// Serializable, and carries no state of its own.
    /// </summary>
    [Serializable]
    public class DirectoryInfoFactory : Client.IDirectoryInfoFactory
    {
        public IDirectoryInfo FromDirectoryName(string directoryName)
        {
            var di = new System.IO.DirectoryInfo(directoryName);
            return new DirectoryInfoWrap(di);
        }
    }
}
