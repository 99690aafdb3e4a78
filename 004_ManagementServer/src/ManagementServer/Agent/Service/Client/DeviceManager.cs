/*
 * Applies device settings from the management side to the local backup engine and reads them back.
 * ProcessDeviceList goes through the pending devices in the agent settings. For each one it checks
 * what the engine already holds, chooses create, update or delete, and reports the
 * DeviceActionResult through AgentServiceClientSingleton. Create and update decrypt the model's
 * secrets, build a 4096-byte NS_DEVICE_DATA buffer, optionally test it, and pass it to
 * cmc_ConfigDevice. Reads go the other way: the engine's buffer is pinned, marshalled into a
 * struct, and its secrets are encrypted again. Each operation gets its own IControl from the
 * factory, and LocateDevice, GetDeviceCount and GetDeviceInstance find devices and handlers by
 * scanning lists the engine returns.
 */
using ALVONO;
using BackupClientEngineControlLib;
using Encryption;
using ManagementServer.Agent.Service.AgentService;
using ManagementServer.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;


namespace ManagementServer.Agent.Service.Client
{
    /// <summary>
    /// Handles two device kinds, xSP (SDS_NNWEB) and network disk (SDS_NETWORK_DISK). Every other
    /// type is thrown out by the switch statements or skipped by ProcessDeviceList.
    /// </summary>
    public class DeviceManager: IDeviceManager
    {
        private readonly ILogger logger;
        /// <summary>
        /// Used only by MergeDeviceDataXsp to move the xSP temporary folder. Several methods
        /// declare a local also named xspDevice, and that local hides this field inside them.
        /// </summary>
        private readonly IXspDevice xspDevice;
        private readonly IBackupClientService backupClientService;
        /// <summary>
        /// Each engine operation calls Create() on this factory, so no IControl instance is held by
        /// the class or shared between public methods.
        /// </summary>
        private readonly IControlFactory backupEngineFactory;

        /// <summary>
        /// Stores the dependencies without checking them. Nothing calls the engine until a public
        /// method runs.
        /// </summary>
        public DeviceManager(ILogger logger, IXspDevice xspDevice, IBackupClientService backupClientService,
            IControlFactory backupEngineFactory)
        {
            this.logger = logger;
            this.xspDevice = xspDevice;
            this.backupClientService = backupClientService;
            this.backupEngineFactory = backupEngineFactory;
        }

        /// <summary>
        /// Gets Network Device
        /// </summary>
        /// <param name="deviceType">Device Type to retrieve</param>
        /// <param name="networkDeviceName">Name of the network device to retrieve</param>
        /// <returns>Network Device existing in the agent</returns>
        public AgentNetworkDevice ReadNetworkDevice(int deviceType, string networkDeviceName)
        {
            // This call has no try here, so a DeviceNotFoundException (no matching name) or a
            // NotSupportedException (other type) reaches the caller unchanged.
            NS_DEVICE device = LocateDevice(deviceType, networkDeviceName);

            NS_DEVICE_DATA data = new NS_DEVICE_DATA();

            // Fills data with the stored configuration bytes of the located device, using the
            // handle and id found by LocateDevice.
            int status = backupEngineFactory.Create().Sds_GetDeviceData(device.hSDD, ref device.deviceId, out data);
            // The byte array is pinned so the garbage collector cannot move it while
            // Marshal.PtrToStructure reads from its address in GetDeviceDataNetwork.
            GCHandle pinnedPacket = GCHandle.Alloc(data.data, GCHandleType.Pinned);
            AgentNetworkDevice networkDevice = GetDeviceDataNetwork(pinnedPacket);

            // Unpins the buffer after the structure's fields have been copied into the returned
            // model.
            pinnedPacket.Free();

            return networkDevice;
        }

        /// <summary>
        /// Creates new device on local agent.  This will currently work for Network and Cloud devices
        /// </summary>
        /// <param name="deviceType">Value from SDSMediaTypes representing the desired type.  Source -> CMC_DEVICE_DATA\Dassh.cs</param>
        /// <param name="agentDevice">Fields to apply to the new device</param>
        /// <returns>Success or Failure</returns>
        public DeviceActionResult CreateDevice(int deviceType, AgentDevice agentDevice)
        {
            // Starts as Failure, so any path that ends in the catch below returns Failure with a
            // message instead of throwing.
            DeviceActionResult result = new DeviceActionResult { DeviceStatusType = DeviceStatusType.Failure };
            try
            {
                // Version 1 with a zeroed 4096-byte buffer. SetDeviceDataXsp or
                // SetDeviceDataNetwork writes the device struct into it through
                // DeviceDataToNsData.
                NS_DEVICE_DATA devData = new NS_DEVICE_DATA() { version = 1, data = new byte[4096] };

                // This single control serves the connection test, the device test and the
                // configuration call for this create.
                IControl control = backupEngineFactory.Create();
                int status;
                string devStatus;
                {
                    // Only the xSP branch sets this, so only xSP devices go through cmc_TestDevice
                    // before configuration. Network devices are checked with
                    // cmc_TestNetworkConnection instead.
                    bool testDevice = false;
                    CMCDeviceClass cmcDevice;
                    switch (deviceType)
                    {
                        case (int)SDSMediaTypes.SDS_NNWEB:
                            // SDS_NNWEB == NS_NNWEB
                            cmcDevice = CMCDeviceClass.XSP;
                            testDevice = true;
                            // A model of another type casts to null here. SetDeviceDataXsp would
                            // then throw while reading it, and the result would read "Error adding
                            // device: Error setting device configuration. ".
                            var xspDevice = agentDevice as AgentXspDevice;
                            if (GetDeviceCount(deviceType) > 0)
                            {
                                // just plain don't do this
                                logger.Error("Cannot create an xSP device because another already exists.");
                                throw new Exception("Cannot create an xSP device because another already exists.");
                            }
                            // With forUpdate false, RootPath and BackupDir are sent empty, so the
                            // model's values for these two fields are not used on create.
                            SetDeviceDataXsp(ref devData, xspDevice, false);
                            break;
                        case (int)SDSMediaTypes.SDS_NETWORK_DISK:
                            // SDS_NETWORK_DISK == NS_NETWORK_DISK
                            cmcDevice = CMCDeviceClass.NETWORK;
                            var networkDevice = agentDevice as AgentNetworkDevice;
                            if (networkDevice == null)
                            {
                                throw new Exception("Agent device is not recognized as a network device.");
                            }

                            // Preset to failure. The engine writes status through ref, so a call
                            // that leaves it unchanged also counts as a failed connection.
                            status = (int)NsDeviceResult.NS_FAILURE;
                            // A null or empty Domain is passed as an empty string.
                            var domain = string.IsNullOrEmpty(networkDevice.Domain) ?
                                string.Empty :
                                networkDevice.Domain;
                            // The model keeps the password encrypted. It is decrypted only for
                            // this test and, later, for the device buffer.
                            control.cmc_TestNetworkConnection(networkDevice.Path, domain, networkDevice.UserName, EncryptionUtility.Decrypt(networkDevice.Password), ref status, out devStatus);

                            if (status == (int)NsDeviceResult.NS_FAILURE)
                            {
                                var failure = String.Format("Test Network Connection Failed : cmc_TestNetworkConnection ({0})", devStatus);
                                logger.Error(failure);
                                // Throws the engine's devStatus rather than the formatted text, so
                                // the result reads "Error adding device: " followed by the
                                // engine's own message.
                                throw new Exception(devStatus);
                            }

                            SetDeviceDataNetwork(ref devData, networkDevice);
                            break;
                        // Any other media type ends in the catch below as a Failure result naming
                        // the type.
                        default:
                            string err = String.Format("CreateDevice: Unknown device type specified ({0})", deviceType);
                            logger.Error(err);
                            throw new Exception(err);
                    }

                    // Gets the engine handler for this media type from the add-device list. A
                    // device being created has no id yet, so a new SdsId is passed.
                    var hSDD = GetDeviceInstance(deviceType);
                    var deviceId = new SdsId();
                    if (testDevice)
                    {
                        // Preset to success here, so the device test stops creation only when the
                        // engine explicitly writes NS_FAILURE.
                        status = (int)NsDeviceResult.NS_SUCCESS;
                        var testDeviceId = deviceId;
                        control.cmc_TestDevice(hSDD, ref testDeviceId, (int)cmcDevice, ref devData, ref status, out devStatus);
                        if (status == (int)NsDeviceResult.NS_FAILURE)
                        {
                            var failure = String.Format("TestDevice Failed : cmc_TestDevice ({0})", devStatus);
                            logger.Error(failure);
                            throw new Exception(devStatus);
                        }
                    }

                    // As with the test, only an explicit NS_FAILURE from cmc_ConfigDevice counts
                    // as failure.
                    status = (int)NsDeviceResult.NS_SUCCESS;
                    var configDeviceId = deviceId;
                    control.cmc_ConfigDevice(hSDD, ref configDeviceId, (int)cmcDevice, ref devData, ref status, out devStatus);
                    if (status == (int)NsDeviceResult.NS_FAILURE)
                    {
                        var failure = String.Format("CreateDevice Failed : cmc_ConfigDevice ({0})", devStatus);
                        logger.Error(failure);
                        throw new Exception(devStatus);
                    }
                    // Reached only when no engine step reported NS_FAILURE and no exception was
                    // raised.
                    result.DeviceStatusType = DeviceStatusType.Success;
                    result.DeviceStatus = "Successfully added by agent.";
                }

            }
            catch (System.Exception ex)
            {
                // Every failure above ends here. The message gets a prefix and is returned rather
                // than rethrown, so callers must check DeviceStatusType; most failures are also
                // logged at their source, so they appear twice in the log.
                var message = string.Format("Error adding device: {0}", ex.Message);
                logger.Error(message);
                result.DeviceStatusType = DeviceStatusType.Failure;
                result.DeviceStatus = message;
            }

            return result;

        }


        /// <summary>
        /// Rewrites the configuration of an existing device using its located handle and id. For
        /// xSP it first merges the stored RootPath and BackupDir, which may move the temporary
        /// folder, and then tests the device before configuring it. Any folder-move message is
        /// added to the success text.
        /// </summary>
        public DeviceActionResult UpdateDevice(int deviceType, AgentDevice agentDevice)
        {
            DeviceActionResult result = new DeviceActionResult();
            // Set by MergeDeviceDataXsp when the xSP temporary folder is moved or the move fails.
            // It stays empty otherwise.
            string moveStatus = string.Empty;
            bool testDevice = false;

            try
            {
                NS_DEVICE device = LocateDevice(deviceType, agentDevice.Name);

                NS_DEVICE_DATA devData = new NS_DEVICE_DATA() { version = 1, data = new byte[4096] };

                IControl control = backupEngineFactory.Create();
                int status;
                string devStatus;
                {

                    CMCDeviceClass cmcDevice;
                    switch (deviceType)
                    {
                        case (int)SDSMediaTypes.SDS_NNWEB:
                            // SDS_NNWEB == NS_NNWEB
                            cmcDevice = CMCDeviceClass.XSP;
                            testDevice = true;
                            var xspDevice = agentDevice as AgentXspDevice;
                            // Replaces RootPath with the stored value and settles BackupDir. If
                            // the stored configuration cannot be read, this throws and the update
                            // ends as a Failure.
                            MergeDeviceDataXsp(ref xspDevice, ref moveStatus);
                            // With forUpdate true, the merged RootPath and BackupDir are sent to
                            // the engine.
                            SetDeviceDataXsp(ref devData, xspDevice, true);
                            break;
                        case (int)SDSMediaTypes.SDS_NETWORK_DISK:
                            // SDS_NETWORK_DISK == NS_NETWORK_DISK
                            cmcDevice = CMCDeviceClass.NETWORK;
                            var networkDevice = agentDevice as AgentNetworkDevice;
                            {
                                // Preset to failure, so the connection counts as good only if the
                                // engine writes a different status.
                                status = (int)NsDeviceResult.NS_FAILURE;
                                control.cmc_TestNetworkConnection(networkDevice.Path, networkDevice.Domain, networkDevice.UserName, EncryptionUtility.Decrypt(networkDevice.Password), ref status, out devStatus);

                                if (status == (int)NsDeviceResult.NS_FAILURE)
                                {
                                    var failure = String.Format("Test Network Connection Failed : cmc_TestNetworkConnection ({0})", devStatus);
                                    // Logged at Information level. The exception is caught below
                                    // and logged again as an error with the update prefix.
                                    logger.Information(failure);
                                    throw new Exception(devStatus);
                                }
                            }
                            SetDeviceDataNetwork(ref devData, networkDevice);
                            break;
                        default:
                            string err = String.Format("CreateDevice: Unknown device type specified ({0})", deviceType);
                            logger.Error(err);
                            throw new Exception(err);
                    }

                    if (testDevice)
                    {
                        // Unlike CreateDevice, the device test here starts from NS_FAILURE, so the
                        // engine must write a different status for the update to continue.
                        status = (int)NsDeviceResult.NS_FAILURE;
                        var deviceId = device.deviceId;
                        control.cmc_TestDevice(device.hSDD, ref deviceId, (int)cmcDevice, ref devData, ref status, out devStatus);
                        if (status == (int)NsDeviceResult.NS_FAILURE)
                        {
                            var failure = String.Format("TestDevice failed : cmc_TestDevice ({0})", devStatus);
                            logger.Error(failure);
                            throw new Exception(devStatus);
                        }
                    }

                    // Preset to failure for the same reason: only a status the engine changes lets
                    // the update succeed.
                    status = (int)NsDeviceResult.NS_FAILURE;
                    {
                        var deviceId = device.deviceId;
                        control.cmc_ConfigDevice(device.hSDD, ref deviceId, (int)cmcDevice, ref devData, ref status, out devStatus);

                    }
                    if (status == (int)NsDeviceResult.NS_FAILURE)
                    {
                        var failure = String.Format("UpdateDevice Failed : cmc_ConfigDevice ({0})", devStatus);
                        logger.Error(failure);
                        throw new Exception(devStatus);
                    }
                    // Success can include a failed folder move. In that case moveStatus holds the
                    // move error and the stored BackupDir was kept.
                    result.DeviceStatusType = DeviceStatusType.Success;
                    {
                        var successfulMessage = "Successfully updated by agent.";
                        if (!string.IsNullOrEmpty(moveStatus))
                        {
                            // The texts are joined without a separator. Example: a changed
                            // BackupDir gives "Successfully updated by agent.xSP temporary folder
                            // moved successfully.".
                            successfulMessage += moveStatus;
                        }
                        result.DeviceStatus = successfulMessage;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Catches lookup, merge, test and configuration failures alike and returns them as
                // Failure with the prefixed message.
                var message = string.Format("Error updating device: {0}", ex.Message);
                logger.Error(message);
                result.DeviceStatusType = DeviceStatusType.Failure;
                result.DeviceStatus = message;
            }

            return result;

        }

        /// <summary>
        /// Removes the device from the engine. A device that can't be found still counts as
        /// Success, since the end state is the same.
        /// </summary>
        public DeviceActionResult DeleteDevice(int deviceType, AgentDevice agentDevice)
        {
            // Created outside the try, so a failure in the factory reaches the caller instead of
            // becoming a Failure result.
            IControl control = backupEngineFactory.Create();
            DeviceActionResult result = new DeviceActionResult { DeviceStatusType = DeviceStatusType.Failure };
            try
            {
                // Identify specified device
                NS_DEVICE device = LocateDevice(deviceType, agentDevice.Name);

                // Success is reported as soon as this call returns without an exception.
                control.Sds_DeleteDevice(device.hSDD, ref device.deviceId);
                logger.Debug(string.Format("Delete Device: Successfully deleted device \"{0}\".", agentDevice.Name));

                result.DeviceStatusType = DeviceStatusType.Success;
                result.DeviceStatus = "Successfully deleted by agent.";

            }
            catch (DeviceNotFoundException ex)
            {
                // A missing device is reported as Success. This is why ProcessDeviceList can send
                // delete requests here even when no matching device was found.
                logger.Error(String.Format("Delete Device: {0}", ex.Message));
                result.DeviceStatusType = DeviceStatusType.Success;
                result.DeviceStatus = "The device is not found on the agent.";
                return result;
            }
            catch (System.Exception ex)
            {
                // Other errors, such as NotSupportedException for an unknown type, end as Failure.
                var message = string.Format("Error deleting device: {0}", ex.Message);
                logger.Error(message);
                result.DeviceStatusType = DeviceStatusType.Failure;
                result.DeviceStatus = message;
            }

            return result;

        }

        /// <summary>
        /// Brings the incoming xSP model in line with the device the engine holds. RootPath always
        /// takes the stored value. For BackupDir, a drive-style path (':' as second character) gets
        /// "\Backup" added if missing, and if the result differs the temporary folder is moved and
        /// the new path kept. In every other case the stored BackupDir is restored, including equal
        /// paths, non-drive paths, a null BackupDir and a failed move.
        /// </summary>
        public void MergeDeviceDataXsp(ref AgentXspDevice agentXspDeviceNew, ref string moveStatus)
        {
            // An empty object that receives the stored values. Its Name is passed to LocateDevice,
            // which ignores the name for xSP.
            AgentXspDevice agentXspDeviceOld = new AgentXspDevice();
            try
            {
                // The stored device is read here directly, so a failed read lands in the catch
                // below and stops the update.
                IControl control = backupEngineFactory.Create();
                NS_DEVICE device = LocateDevice((int)SDSMediaTypes.SDS_NNWEB, agentXspDeviceOld.Name);
                NS_DEVICE_DATA data;
                control.Sds_GetDeviceData(device.hSDD, ref device.deviceId, out data);
                // Freed in the finally block, so the pin is released even when marshalling fails.
                GCHandle pinnedPacket = GCHandle.Alloc(data.data, GCHandleType.Pinned);
                try
                {
                    GetDeviceDataXsp(pinnedPacket, ref agentXspDeviceOld);
                }
                finally
                {
                    pinnedPacket.Free();
                }
            }
            catch (Exception ex)
            {
                var message = string.Format("Error reading current device configuration data during update process: {0}", ex.Message);
                logger.Error(message);
                // Rethrown with this prefix. UpdateDevice adds its own, giving "Error updating
                // device: Error reading current device configuration data during update process:
                // ...".
                throw new Exception(message);
            }

            // This value is always set to the registry value for an existing device to avoid cloud updates.
            // The value is set normally when we create a new device.
            try
            {
                agentXspDeviceNew.RootPath = agentXspDeviceOld.RootPath;
                // Example: "D:\Data" and "D:\Data\" both become "D:\Data\Backup", while
                // "\\server\share" has no ':' at index 1 and falls through to the restore. A null
                // BackupDir throws here and is caught below.
                if (agentXspDeviceNew.BackupDir.IndexOf(':') == 1)
                {
                    if (!agentXspDeviceNew.BackupDir.EndsWith("\\Backup"))
                    {
                        agentXspDeviceNew.BackupDir += agentXspDeviceNew.BackupDir.EndsWith("\\") ? "Backup" : "\\Backup";
                    }
                    // Ordinal comparison, so a case-only change such as "d:\x\Backup" against
                    // "D:\x\Backup" counts as different and triggers a move.
                    if (string.Compare(agentXspDeviceNew.BackupDir, agentXspDeviceOld.BackupDir, StringComparison.Ordinal) != 0)
                    {
                        // If the move throws, the catch records the error and the stored BackupDir
                        // is restored below, so the engine keeps the old folder.
                        xspDevice.MoveTemporaryFolderXsp(agentXspDeviceNew.BackupDir);
                        agentXspDeviceOld.BackupDir = agentXspDeviceNew.BackupDir;
                        moveStatus = "xSP temporary folder moved successfully.";
                        // Returning here keeps the new BackupDir. Every other path falls through
                        // and restores the stored one.
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed move does not stop the update. The message goes back to UpdateDevice
                // and is added to its success text.
                moveStatus = string.Format("Error trying to move xSP temporary folder {0}", ex.Message);
                logger.Error(moveStatus);
            }
            agentXspDeviceNew.BackupDir = agentXspDeviceOld.BackupDir;
        }

        /// <summary>
        /// Fills the caller's model with the stored xSP configuration, with its secrets encrypted.
        /// Errors are only logged, so on failure the model may be unfilled or partly filled and the
        /// caller is not told.
        /// </summary>
        public void ReadXspDevice(int deviceType, ref AgentXspDevice agentDevice)
        {
            try
            {
                IControl control = backupEngineFactory.Create();
                NS_DEVICE device = LocateDevice(deviceType, agentDevice.Name);


                NS_DEVICE_DATA data;
                control.Sds_GetDeviceData(device.hSDD, ref device.deviceId, out data);
                GCHandle pinnedPacket = GCHandle.Alloc(data.data, GCHandleType.Pinned);
                GetDeviceDataXsp(pinnedPacket, ref agentDevice);
                pinnedPacket.Free();
            }
            catch (System.Exception ex)
            {
                var message = string.Format("Error reading device configuration data: {0}", ex.Message);
                logger.Error(message);
            }

        }

        /// <summary>
        /// Runs the engine's device test for a new xSP device without saving it, and reports the
        /// outcome in result. Only SDS_NNWEB is accepted, and the one-xSP rule still applies, so
        /// the test fails when an xSP device already exists. Details go to the log; the caller sees
        /// only a generic message.
        /// </summary>
        public void TestDeviceConnection(int deviceType, AgentDevice newDevice, ref CheckCredentialResult result)
        {
            try
            {
                NS_DEVICE_DATA devData = new NS_DEVICE_DATA() { version = 1, data = new byte[4096] };

                IControl control = backupEngineFactory.Create();
                CMCDeviceClass cmcDevice;
                if (deviceType == (int)SDSMediaTypes.SDS_NNWEB)
                {
                    // SDS_NNWEB == NS_NNWEB
                    cmcDevice = CMCDeviceClass.XSP;
                    var xspDevice = newDevice as AgentXspDevice;
                    if (GetDeviceCount(deviceType) > 0)
                    {
                        // just plain don't do this
                        logger.Error("Cannot create an xSP device because another already exists.");
                        throw new Exception("Cannot create an xSP device because another already exists.");
                    }
                    // Built the same way as on create: RootPath and BackupDir are empty.
                    SetDeviceDataXsp(ref devData, xspDevice, false);
                }
                else
                {
                    string err = String.Format("TestDeviceConnection: Unknown device type specified ({0})", deviceType);
                    logger.Error(err);
                    throw new Exception(err);
                }

                int status;
                string devStatus;

                var hSDD = GetDeviceInstance(deviceType);
                var deviceId = new SdsId();
                // Preset to success, so only an explicit NS_FAILURE marks the test as failed.
                status = (int)NsDeviceResult.NS_SUCCESS;
                control.cmc_TestDevice(hSDD, ref deviceId, (int)cmcDevice, ref devData, ref status, out devStatus);
                if (status == (int)NsDeviceResult.NS_FAILURE)
                {
                    var failure = String.Format("TestDevice Failed : cmc_TestDevice ({0})", devStatus);
                    logger.Error(failure);
                    throw new Exception(devStatus);
                }
            }
            catch (System.Exception ex)
            {
                var message = string.Format("Error testing device: {0}", ex.Message);
                logger.Error(message);
                // The specific cause stays in the log; result gets only a generic failure text.
                result.IsValid = false;
                result.Message = "Connection test failed.";
                return;
            }

            result.IsValid = true;
            result.Message = "Connection test successful.";
        }

        /// <summary>
        /// Handles each device whose status is one of the three pending values. The action depends
        /// on whether the engine already has the device and on IsDeleted, not on which pending
        /// status is set. For example, a DeleteDevicePending entry with IsDeleted false and an
        /// existing device is updated. Devices are processed in list order, one at a time.
        /// </summary>
        public void ProcessDeviceList(AgentSettings agentSettings)
        {
            var deviceStatusList = new List<string>
                {
                    DeviceStatusType.AddDevicePending,
                    DeviceStatusType.UpdateDevicePending,
                    DeviceStatusType.DeleteDevicePending
                };

            //Iterate through devices on settings
            foreach (AgentDevice device in agentSettings.Devices)
            {
                //Iterate through devices, but only on the "pending" ones
                if (deviceStatusList.Contains(device.DeviceStatusType))
                {
                    try
                    {
                        int deviceType;
                        DeviceActionResult deviceActionResult;
                        if (device is AgentXspDevice)
                        {
                            deviceType = (int)SDSMediaTypes.SDS_NNWEB;
                            // Counted again for each device. If an earlier entry in this list
                            // created the xSP device, a later xSP entry sees 1 and is updated.
                            // With two or more xSP devices this goes to the else branch, where
                            // CreateDevice refuses and reports Failure.
                            var deviceCount = GetDeviceCount(deviceType);
                            //If only one device has been installed, apply the new values
                            if (deviceCount == 1)
                            {
                                if (device.IsDeleted)
                                {
                                    deviceActionResult = DeleteDevice(deviceType, device);
                                }
                                else
                                {
                                    deviceActionResult = UpdateDevice(deviceType, device);
                                }
                            }
                            else //Else create a device with new values
                            {
                                // A delete request is handed to DeleteDevice, which reports a
                                // missing device as already deleted.
                                deviceActionResult = device.IsDeleted
                                    ? DeleteDevice(deviceType, device)
                                    : CreateDevice(deviceType, device);
                            }
                        }
                        else if (device is AgentNetworkDevice)
                        {
                            deviceType = (int)SDSMediaTypes.SDS_NETWORK_DISK;
                            var isDeviceFound = true;
                            // Only DeviceNotFoundException means the device is absent. Any other
                            // lookup error goes to the outer catch, and no status is reported for
                            // this device.
                            try
                            {
                                LocateDevice(deviceType, device.Name);
                            }
                            catch (DeviceNotFoundException)
                            {
                                isDeviceFound = false;
                            }
                            //If the device has been found, apply the new values
                            if (isDeviceFound)
                            {
                                if (device.IsDeleted)
                                {
                                    deviceActionResult = DeleteDevice(deviceType, device);
                                }
                                else
                                {
                                    deviceActionResult = UpdateDevice(deviceType, device);
                                }
                            }
                            else //Else create a device with new values
                            {
                                // As with xSP, a delete request is handed to DeleteDevice.
                                deviceActionResult = device.IsDeleted
                                    ? DeleteDevice(deviceType, device)
                                    : CreateDevice(deviceType, device);
                            }
                        }
                        else
                        {
                            continue; //Just skip and do nothing if none of the handled device type
                        }

                        // The action methods return their own failures as results instead of
                        // throwing, so Failure outcomes are reported here along with successes.
                        AgentServiceClientSingleton.Instance.ReportDeviceStatus(
                            device.AgentDeviceId,
                            deviceType,
                            deviceActionResult);
                    }
                    catch (Exception ex)
                    {
                        // Errors from the probe, the count or the report itself are logged, and
                        // the loop moves on. No status is reported for this device.
                        var message = string.Format(
                            "Error running ProcessDeviceList for Device \"{0}\" : {1} ",
                            device.Name,
                            ex.Message);
                        logger.Error(message);
                    }
                }
            }
        }

        #region Private Methods

        /// <summary>
        /// Copies the pinned NetworkDeviceData into a new model. The engine's plain password is
        /// encrypted to match the form the model keeps, and SetDeviceDataNetwork decrypts it again.
        /// </summary>
        private static AgentNetworkDevice GetDeviceDataNetwork(GCHandle pinnedPacket)
        {
            NetworkDeviceData networkDevice = (NetworkDeviceData)Marshal.PtrToStructure(
                pinnedPacket.AddrOfPinnedObject(),
                typeof(NetworkDeviceData));

            AgentNetworkDevice ntwkDevice = new AgentNetworkDevice();
            ntwkDevice.Name = networkDevice.DeviceName;
            ntwkDevice.Path = networkDevice.Path;
            ntwkDevice.Domain = networkDevice.Domain;
            ntwkDevice.UserName = networkDevice.Username;
            ntwkDevice.Password = EncryptionUtility.Encrypt(networkDevice.Password);

            return ntwkDevice;
        }

        private NS_DEVICE LocateDevice(int deviceType, string deviceName)
        {
            string deviceClassId;

            switch (deviceType)
            {
                case (int)SDSMediaTypes.SDS_NNWEB:
                    deviceClassId = "nnwb://";
                    deviceName = string.Empty;//NAS name will be empty
                    break;
                case (int)SDSMediaTypes.SDS_NETWORK_DISK:
                    deviceClassId = "ntwk://";
                    break;
                default:
                    throw new NotSupportedException(string.Format("LocateDevice: Device type {0} is not supported.", deviceType));
            }

            NS_DEVICES devices = new NS_DEVICES();
            IControl control = backupEngineFactory.Create();
            control.Ctl_GetDevices(-1, out devices);

            for (int n = 0; n < devices.numDevices; ++n)
            {
                // A substring match, so the prefix may appear anywhere in the classId. Empty ids
                // are skipped.
                string id = BackupClientService.GetString(devices.device[n].classId);
                if (id.Length > 0 && id.Contains(deviceClassId))
                {
                    NS_DEVICE device = devices.device[n];

                    if (((deviceType == (int)SDSMediaTypes.SDS_NNWEB) && string.IsNullOrEmpty(deviceName)) ||
                        deviceName == BackupClientService.GetString(device.name))
                    {
                        return device;
                    }

                }

            }

            // For xSP the exception carries an empty name, because deviceName was cleared above.
            throw new DeviceNotFoundException(deviceType, deviceName);
        }

        /// <summary>
        /// Reverses SetDeviceDataXsp: reads the pinned XSP_DEVICEDATA into the model and encrypts
        /// Password and SecretKey. A byte or uint flag becomes true only when it equals exactly 1,
        /// so a stored 2 reads as false.
        /// </summary>
        private void GetDeviceDataXsp(GCHandle pinnedPacket, ref AgentXspDevice xspDevice)
        {
            try
            {
                XSP_DEVICEDATA data = (XSP_DEVICEDATA)Marshal.PtrToStructure(
                pinnedPacket.AddrOfPinnedObject(),
                typeof(XSP_DEVICEDATA));
                xspDevice.Name = data.DeviceName;
                xspDevice.RootPath = data.RootPath;
                xspDevice.IPAddress = data.IPAddress;
                xspDevice.UserName = data.UserName;
                xspDevice.Password = EncryptionUtility.Encrypt(data.Password);
                xspDevice.SpecifyCredentials = data.SpecifyCredentials == 1;
                xspDevice.SecretKey = EncryptionUtility.Encrypt(data.SecretKey);
                xspDevice.SecretKeyHint = data.SecretKeyHint;
                xspDevice.EncryptionType = data.EncryptionType;
                xspDevice.SpecifySecretKey = data.SpecifySecretKey == 1;
                xspDevice.ForceUsePasswordForKey = data.ForceUsePasswordForKey == 1;
                xspDevice.ForceSetSecretKey = data.ForceSetSecretKey == 1;
                xspDevice.ForceDESEncryption = data.ForceDESEncryption == 1;
                xspDevice.BackupDir = data.BackupDir;
                xspDevice.SendDeletedFiles = data.SendDeletedFiles == 1;
                xspDevice.SecretBlockBackup = data.SecretBlockBackup == 1;
                xspDevice.BandwidthLimited = data.BandwidthLimited == 1;
                xspDevice.BandwidthValue = (int)data.BandwidthValue;
                xspDevice.ThrottleValue = (int)data.ThrottleValue;
                xspDevice.ServerPort = (int)data.ServerPort;
            }
            catch (Exception ex)
            {
                // The cause goes only to the log. The new exception carries fixed text, so
                // callers' messages don't show the original error.
                logger.Error("Error getting device configuration. " + ex);
                throw new Exception("Error getting device configuration. ");
            }

        }

        /// <summary>
        /// Builds XSP_DEVICEDATA from the model and serialises it into devData. EncryptionType is
        /// always KeyBased256, whatever the model holds; booleans become 1 or 0; Password and
        /// SecretKey are decrypted. RootPath and BackupDir are copied only when forUpdate is true
        /// and are empty otherwise.
        /// </summary>
        private void SetDeviceDataXsp(ref NS_DEVICE_DATA devData, AgentXspDevice xspDevice, bool forUpdate)
        {
            try
            {
                XSP_DEVICEDATA data = new XSP_DEVICEDATA
                                          {
                                              DeviceType = 0,
                                              IsValid = 0,
                                              DeviceId = string.Empty,
                                              DwTest = 0,
                                              EncryptionType = (uint)EncryptionTypes.KeyBased256,
                                              DeviceName = xspDevice.Name,
                                              RootPath = forUpdate ? xspDevice.RootPath : string.Empty,
                                              IPAddress = xspDevice.IPAddress,
                                              UserName = xspDevice.UserName,
                                              Password = EncryptionUtility.Decrypt(xspDevice.Password),
                                              SpecifyCredentials = (byte)(xspDevice.SpecifyCredentials ? 1 : 0),
                                              SecretKey = EncryptionUtility.Decrypt(xspDevice.SecretKey),
                                              SecretKeyHint = xspDevice.SecretKeyHint,
                                              SpecifySecretKey = (byte)(xspDevice.SpecifySecretKey ? 1 : 0),
                                              ForceUsePasswordForKey = (byte)(xspDevice.ForceUsePasswordForKey ? 1 : 0),
                                              ForceSetSecretKey = (byte)(xspDevice.ForceSetSecretKey ? 1 : 0),
                                              ForceDESEncryption = (byte)(xspDevice.ForceDESEncryption ? 1 : 0),
                                              BackupDir = forUpdate ? xspDevice.BackupDir : string.Empty,
                                              SendDeletedFiles = (byte)(xspDevice.SendDeletedFiles ? 1 : 0),
                                              SecretBlockBackup = (uint)(xspDevice.SecretBlockBackup ? 1 : 0),
                                              BandwidthLimited = (byte)(xspDevice.BandwidthLimited ? 1 : 0),
                                              BandwidthValue = (uint)xspDevice.BandwidthValue,
                                              ThrottleValue = (uint)xspDevice.ThrottleValue,
                                              ServerPort = (uint)xspDevice.ServerPort
                                          };

                // Writes the struct into devData, which cmc_TestDevice and cmc_ConfigDevice then
                // read.
                backupClientService.DeviceDataToNsData(data, devData);
            }
            catch (Exception ex)
            {
                logger.Error("Error setting device configuration. " + ex);
                throw new Exception("Error setting device configuration. ");
            }

        }

        /// <summary>
        /// Network counterpart of SetDeviceDataXsp: five fields with the password decrypted, and
        /// the same fixed-text exception on any failure.
        /// </summary>
        private void SetDeviceDataNetwork(ref NS_DEVICE_DATA devData, AgentNetworkDevice ntwkDevice)
        {
            try
            {
                NetworkDeviceData data = new NetworkDeviceData
                                             {
                                                 DeviceName = ntwkDevice.Name,
                                                 Path = ntwkDevice.Path,
                                                 Domain = ntwkDevice.Domain,
                                                 Username = ntwkDevice.UserName,
                                                 Password = EncryptionUtility.Decrypt(ntwkDevice.Password),
                                             };

                backupClientService.DeviceDataToNsData(data, devData);
            }
            catch (Exception ex)
            {
                logger.Error("Error setting device configuration. " + ex);
                throw new Exception("Error setting device configuration. ");
            }

        }

        private int GetDeviceCount(int deviceType)
        {
            var count = 0;
            try
            {
                string deviceClassId;
                switch (deviceType)
                {
                    case (int)SDSMediaTypes.SDS_NNWEB:
                        deviceClassId = "nnwb://";
                        break;
                    default:
                        throw new Exception(String.Format("GetDeviceCount: Unknown device type specified ({0})", deviceType));
                }

                NS_DEVICES devices;
                backupEngineFactory.Create().Ctl_GetDevices(-1, out devices);

                for (int n = 0; n < devices.numDevices; ++n)
                {
                    string id = BackupClientService.GetString(devices.device[n].classId);
                    if (id.Length > 0 && id.Contains(deviceClassId))
                    {
                        ++count;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error getting device count. " + ex);
                throw new Exception("Error getting device count. ");
            }

            return count;
        }

        /// <summary>
        /// Maps the SDS type to its NsMediaType and returns the hSDD of the first add-device entry
        /// with that media type. The zeroed handle only makes the variable definitely assigned; it
        /// is never returned, because every path without a match throws.
        /// </summary>
        private Instance GetDeviceInstance(int deviceType)
        {
            Instance hSDD;
            hSDD.hHandle = 0;

            try
            {
                // be consistent with how our device types are typed
                NsMediaType mediaType;
                switch (deviceType)
                {
                    case (int)SDSMediaTypes.SDS_NNWEB:
                        mediaType = NsMediaType.NS_NNWEB;
                        break;
                    case (int)SDSMediaTypes.SDS_NETWORK_DISK:
                        mediaType = NsMediaType.NS_NETWORK_DISK;
                        break;
                    default:
                        throw new Exception(String.Format("CreateDevice: Unknown device type specified ({0})", deviceType));
                }

                NS_ADDDEVICES devices;
                // Lists the device types the engine can add. Each entry pairs a media type with
                // its handler handle.
                backupEngineFactory.Create().Sds_GetAddDeviceTypes(-1, out devices);
                for (int n = 0; n < devices.numTypes; ++n)
                {
                    if (devices.type[n].mediaType == mediaType)
                    {
                        hSDD = devices.type[n].hSDD;
                        return hSDD;
                    }
                }

                // Thrown inside the try, so it is logged and replaced by the generic "Error
                // getting device instance." exception.
                throw new Exception(String.Format("No support for the requested device type: {0}", deviceType));
            }
            catch (Exception ex)
            {
                logger.Error("Error getting device instance. " + ex);
                throw new Exception("Error getting device instance. ");
            }
        }
        #endregion
    }
}
