/*
 * Display strings for device status, covering the outcome values and the pending and failed states
 * of device operations. They are static readonly, so callers read the text at run time and it is
 * not compiled into their code.
 */
namespace ManagementServer.Common
{
    public class DeviceStatusType
    {
        public static readonly string Success = "Success";
        public static readonly string Warning = "Warning";
        public static readonly string Failure = "Failure";
        public static readonly string AddDeviceFailed = "Add Device Failed";
        public static readonly string UpdateDeviceFailed = "Update Device Failed";
        public static readonly string AddDevicePending = "Add Device Pending";
        public static readonly string UpdateDevicePending = "Update Device Pending";
        public static readonly string DeleteDevicePending = "Delete Device Pending";
    }
}
