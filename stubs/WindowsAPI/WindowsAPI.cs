// Stand-in for the kernel32 resource update functions (BeginUpdateResource, UpdateResource,
// EndUpdateResource) that 016's setup installer customisation calls through WindowsAPI.WindowsAPI.
// No kernel32 here: an executable's resources are kept in a block at the end of the file
// (ReadResources reads it; Vestris.ResourceLib's stand-in reads the same block). Updates are queued
// per handle and written by EndUpdateResource.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace WindowsAPI
{
    public static class WindowsAPI
    {
        private const int ResourceBlockMagic = 0x43525352; // "RSRC"

        private class PendingResourceUpdate
        {
            public string FileName;
            public bool DeleteExistingResources;
            public readonly Dictionary<string, byte[]> Resources = new Dictionary<string, byte[]>();
        }

        private static readonly Dictionary<IntPtr, PendingResourceUpdate> pendingResourceUpdates = new Dictionary<IntPtr, PendingResourceUpdate>();
        private static int lastResourceUpdateHandle;

        /// <summary>
        /// Only a missing file fails here; kernel32 also rejects files that are not executables.
        /// </summary>
        public static IntPtr BeginUpdateResource(string pFileName, bool bDeleteExistingResources)
        {
            if (!File.Exists(pFileName))
            {
                return IntPtr.Zero;
            }

            lock (pendingResourceUpdates)
            {
                var handle = new IntPtr(++lastResourceUpdateHandle);
                pendingResourceUpdates[handle] = new PendingResourceUpdate { FileName = pFileName, DeleteExistingResources = bDeleteExistingResources };
                return handle;
            }
        }

        /// <summary>
        /// Ignores wLanguage and reads lpType and lpName only as Unicode strings, unlike kernel32,
        /// which also keys resources by language and takes integer IDs; a null lpData throws here
        /// instead of deleting the resource.
        /// </summary>
        public static bool UpdateResource(IntPtr hUpdate, IntPtr lpType, IntPtr lpName, ushort wLanguage, byte[] lpData, uint cbData)
        {
            lock (pendingResourceUpdates)
            {
                if (!pendingResourceUpdates.TryGetValue(hUpdate, out var update))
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
            PendingResourceUpdate update;
            lock (pendingResourceUpdates)
            {
                if (!pendingResourceUpdates.TryGetValue(hUpdate, out update))
                {
                    return false;
                }

                pendingResourceUpdates.Remove(hUpdate);
            }

            if (fDiscard)
            {
                return true;
            }

            var existingResources = ReadResources(update.FileName, out var programLength);
            var resources = update.DeleteExistingResources ? new Dictionary<string, byte[]>() : existingResources;
            foreach (var resource in update.Resources)
            {
                resources[resource.Key] = resource.Value;
            }

            using (var file = new FileStream(update.FileName, FileMode.Open, FileAccess.ReadWrite))
            using (var writer = new BinaryWriter(file, Encoding.UTF8))
            {
                // Rewrites the block appended after the program bytes, not the executable's
                // resource section that kernel32 updates.
                file.SetLength(programLength);
                file.Seek(0, SeekOrigin.End);
                writer.Write(resources.Count);
                foreach (var resource in resources)
                {
                    writer.Write(resource.Key);
                    writer.Write(resource.Value.Length);
                    writer.Write(resource.Value);
                }

                writer.Write(programLength);
                writer.Write(ResourceBlockMagic);
            }

            return true;
        }

        /// <summary>The resources of the file by "type/name", and the length of the file before its resource block.</summary>
        public static Dictionary<string, byte[]> ReadResources(string fileName, out long programLength)
        {
            var resources = new Dictionary<string, byte[]>();
            using (var file = File.OpenRead(fileName))
            using (var reader = new BinaryReader(file, Encoding.UTF8))
            {
                programLength = file.Length;
                if (file.Length < 12)
                {
                    return resources;
                }

                file.Seek(-12, SeekOrigin.End);
                var blockStart = reader.ReadInt64();
                if (reader.ReadInt32() != ResourceBlockMagic || blockStart < 0 || blockStart > file.Length - 12)
                {
                    return resources;
                }

                programLength = blockStart;
                file.Seek(blockStart, SeekOrigin.Begin);
                var count = reader.ReadInt32();
                for (var i = 0; i < count; i++)
                {
                    var key = reader.ReadString();
                    resources[key] = reader.ReadBytes(reader.ReadInt32());
                }
            }

            return resources;
        }
    }
}
