/*
 * Reports a missing storage device by type code and id. The message is built by GetErrorMessage
 * inside the base constructor call, before the body runs, so a type code the switch doesn't know
 * makes construction itself throw NotSupportedException, with the code as its message, instead of
 * producing this exception.
 */
using System;

namespace ManagementServer.Service.BLL.Exceptions
{
    public class DeviceNotFoundException : Exception
    {
        public DeviceNotFoundException(int deviceType, long deviceId)
            : base(GetErrorMessage(deviceType, deviceId))
        {
            DeviceType = deviceType;
            DeviceId = deviceId;
        }

        public int DeviceType { get; }

        public long DeviceId { get; private set; }

        /// <summary>
        /// Picks the device name from the type code; for example, type 8 with id 42 gives "The
        /// cloud device with id '42' could not be found."
        /// </summary>
        private static string GetErrorMessage(int deviceType, long deviceId)
        {
            switch (deviceType)
            {
                case 32:
                    return string.Format("The Amazon S3 Compatible device with id '{0}' could not be found.", deviceId);
                case 1:
                    return string.Format("The Amazon S3 device with id '{0}' could not be found.", deviceId);
                case 2:
                    return string.Format("The FTP device with id '{0}' could not be found.", deviceId);
                case 4:
                    return string.Format("The system device with id '{0}' could not be found.", deviceId);
                case 8:
                    return string.Format("The cloud device with id '{0}' could not be found.", deviceId);
                case 16:
                    return string.Format("The network device with id '{0}' could not be found.", deviceId);
                default:
                    throw new NotSupportedException(deviceType.ToString());
            }
        }
    }
}
