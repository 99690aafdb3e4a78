using System;
using System.IO;
using System.Runtime.InteropServices;
using ALVONO;
using BackupClientEngineControlLib;
using ManagementServer.Agent.Service.AgentService;

namespace ManagementServer.Agent.Service.Client
{
    /// <summary>
    /// The temporary folder the backup engine uses for the agent's xSP device: the device's backup folder.
    /// </summary>
    public class XspDevice : IXspDevice
    {
        private readonly ILogger logger;
        private readonly IBackupClientService backupClientService;
        private readonly IControlFactory backupEngineFactory;

        public XspDevice(ILogger logger, IBackupClientService backupClientService, IControlFactory backupEngineFactory)
        {
            this.logger = logger;
            this.backupClientService = backupClientService;
            this.backupEngineFactory = backupEngineFactory;
        }

        public CallbackActionResult EmptyTemporaryFolderXsp()
        {
            // GetTemporaryFolder gives null when no device matched. A folder that is set but no
            // longer exists gets the same failure result instead of an exception.
            var folder = GetTemporaryFolder();
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                return new CallbackActionResult { Success = false, Message = "The agent has no xSP temporary folder." };
            }

            // Files are deleted first, then subfolders with everything in them, and the folder
            // itself stays. A locked file makes File.Delete throw, which leaves the remaining
            // entries in place and passes the exception to the caller.
            foreach (var file in Directory.GetFiles(folder))
            {
                File.Delete(file);
            }
            foreach (var directory in Directory.GetDirectories(folder))
            {
                Directory.Delete(directory, true);
            }
            logger.Information(string.Format("Emptied the xSP temporary folder {0}.", folder));
            return new CallbackActionResult { Success = true, Message = "xSP temporary folder emptied successfully." };
        }

        public void MoveTemporaryFolderXsp(string newFolder)
        {
            int status;
            string detail;
            // A status of zero counts as failure and its detail text becomes the exception
            // message. Any other status returns normally.
            backupClientService.ConfigureXspTempFolder(newFolder, out status, out detail);
            if (status == 0)
            {
                throw new Exception(detail);
            }
        }

        /// <summary>The backup folder of the engine's xSP device, or null when there is none.</summary>
        private string GetTemporaryFolder()
        {
            var control = backupEngineFactory.Create();
            NS_DEVICES devices;
            control.Ctl_GetDevices(-1, out devices);
            for (var n = 0; n < devices.numDevices; ++n)
            {
                var device = devices.device[n];
                // Returns from inside the loop, so only the first matching device is read.
                if (BackupClientService.GetString(device.classId).Contains("nnwb://"))
                {
                    NS_DEVICE_DATA data;
                    control.Sds_GetDeviceData(device.hSDD, ref device.deviceId, out data);
                    // The raw data is pinned so its address stays fixed while Marshal copies it
                    // into an XSP_DEVICEDATA. BackupDir is read before the finally frees the pin,
                    // and the pin is freed even if the copy throws.
                    var pinned = GCHandle.Alloc(data.data, GCHandleType.Pinned);
                    try
                    {
                        return ((XSP_DEVICEDATA)Marshal.PtrToStructure(pinned.AddrOfPinnedObject(), typeof(XSP_DEVICEDATA))).BackupDir;
                    }
                    finally
                    {
                        pinned.Free();
                    }
                }
            }
            return null;
        }
    }
}
