// Stand-in for the Win32 resource update functions (kernel32 BeginUpdateResource, UpdateResource,
// EndUpdateResource) that the project calls through WindowsAPI.WindowsAPI. No Win32 here: an executable's
// resources are the entries "<type>/<name>" of the ZIP archive the file holds (as Vestris.ResourceLib's
// stand-in reads them). Updates are queued per handle and written when EndUpdateResource commits them.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;

namespace WindowsAPI
{
    public static class WindowsAPI
    {
        private class PendingUpdate
        {
            public string FileName;
            public bool DeleteExistingResources;
            public readonly Dictionary<string, byte[]> Resources = new Dictionary<string, byte[]>();
        }

        private static readonly Dictionary<IntPtr, PendingUpdate> pendingUpdates = new Dictionary<IntPtr, PendingUpdate>();
        private static int lastHandle;

        public static IntPtr BeginUpdateResource(string pFileName, bool bDeleteExistingResources)
        {
            if (!File.Exists(pFileName))
            {
                return IntPtr.Zero;
            }

            lock (pendingUpdates)
            {
                var handle = new IntPtr(++lastHandle);
                pendingUpdates[handle] = new PendingUpdate { FileName = pFileName, DeleteExistingResources = bDeleteExistingResources };
                return handle;
            }
        }

        public static bool UpdateResource(IntPtr hUpdate, IntPtr lpType, IntPtr lpName, ushort wLanguage, byte[] lpData, uint cbData)
        {
            lock (pendingUpdates)
            {
                if (!pendingUpdates.TryGetValue(hUpdate, out var update))
                {
                    return false;
                }

                var data = new byte[cbData];
                Array.Copy(lpData, data, cbData);
                update.Resources[Marshal.PtrToStringUni(lpType) + "/" + Marshal.PtrToStringUni(lpName)] = data;
                return true;
            }
        }

        public static bool EndUpdateResource(IntPtr hUpdate, bool fDiscard)
        {
            PendingUpdate update;
            lock (pendingUpdates)
            {
                if (!pendingUpdates.TryGetValue(hUpdate, out update))
                {
                    return false;
                }

                pendingUpdates.Remove(hUpdate);
            }

            if (fDiscard)
            {
                return true;
            }

            using (var archive = ZipFile.Open(update.FileName, ZipArchiveMode.Update))
            {
                foreach (var entry in new List<ZipArchiveEntry>(archive.Entries))
                {
                    if (update.DeleteExistingResources || update.Resources.ContainsKey(entry.FullName))
                    {
                        entry.Delete();
                    }
                }

                foreach (var resource in update.Resources)
                {
                    using (var stream = archive.CreateEntry(resource.Key).Open())
                    {
                        stream.Write(resource.Value, 0, resource.Value.Length);
                    }
                }
            }

            return true;
        }
    }
}
