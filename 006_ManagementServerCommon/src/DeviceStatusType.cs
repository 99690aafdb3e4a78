namespace ManagementServer.Common
{
    /// <summary>
    /// Device status strings; the values are stored and compared as text, so changing a value
    /// changes what matches.
    /// </summary>
    public class DeviceStatusType
    {

        //device actions
        public static readonly string Success = "Success"; // No task is running for the device
        public static readonly string Warning = "Warning"; // IO failures have occurred for at least one job
        public static readonly string Failure = "Failure"; // A service has crashed, mounting a device has failed, or no job has run for a certain number of days
                                                             
                                                             // disk management action
        public static readonly string AddDeviceFailed = "Add Device Failed"; // Agent is adding ddisk failed
        public static readonly string UpdateDeviceFailed = "Update Device Failed"; // Agent is updating ddisk failed
        public static readonly string AddDevicePending = "Add Device Pending"; // Agent is adding disk
        public static readonly string UpdateDevicePending = "Update Device Pending"; // Agent is updating disk
        public static readonly string DeleteDevicePending = "Delete Device Pending"; // Agent is deleting disk
    }
}
