/*
 * Raised when a device of the given numeric type and name cannot be found; both values stay
 * available as properties beside the formatted message.
 */
using System;

namespace ManagementServer.Agent.Service
{
    class DeviceNotFoundException : Exception
    {
        public DeviceNotFoundException(int deviceType, string deviceName) : base(string.Format("The type {0} device \"{1}\" is not found.", deviceType, deviceName))
        {
            this.DeviceType = deviceType;
            this.DeviceName = deviceName;
        }

        public int DeviceType { get; set; }

        public string DeviceName { get; set; }
    }
}
