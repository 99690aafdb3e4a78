/*
 * Builds a hardware description of the local machine from the environment and WMI, caches it for
 * the process, and reduces its hardware fields to a hash key that is compared with the key an
 * activation was issued for. GetMachine fills the shared static Machine on its first call; GetId
 * reads from it, so either method may be called first. Hardware or user changes after that first
 * call are not seen until the process restarts.
 */
using System;
using LicenseServer.Web.Services.LicenseRegistration;

namespace LicenseServer.Client
{
    public class MachineFingerPrint
    {
        private static LicenseServer.Web.Services.LicenseRegistration.Machine Machine { get; set; }

        /// <summary>
        /// Gets the fingerprint of node that the software is running on.
        /// </summary>
        public static LicenseServer.Web.Services.LicenseRegistration.Machine GetMachine()
        {
            // Only the first call queries WMI; every later call returns the same instance, so
            // callers share and can alter one object.
            if (Machine == null)
            {
                Machine = new Web.Services.LicenseRegistration.Machine();

                Machine.NetBiosName = System.Environment.MachineName;
                Machine.UserName = System.Environment.UserName;

                // Each lookup returns the first non-empty value across the class's instances, or
                // an empty string when the query fails, so a field is never null from this path.
                Machine.CpuUniqueId = WmiHelper.GetWmiPropertyValue("Win32_Processor", "UniqueId");
                Machine.CpuProcessorId = WmiHelper.GetWmiPropertyValue("Win32_Processor", "ProcessorId");
                Machine.CpuName = WmiHelper.GetWmiPropertyValue("Win32_Processor", "Name");
                Machine.CpuManufacturer = WmiHelper.GetWmiPropertyValue("Win32_Processor", "Manufacturer");
                Machine.CpuClockSpeed = WmiHelper.GetWmiPropertyValue("Win32_Processor", "MaxClockSpeed");

                Machine.BiosManufacturer = WmiHelper.GetWmiPropertyValue("Win32_BIOS", "Manufacturer");
                Machine.BiosSMBVersion = WmiHelper.GetWmiPropertyValue("Win32_BIOS", "SMBIOSBIOSVersion");
                Machine.BiosIdentificationCode = WmiHelper.GetWmiPropertyValue("Win32_BIOS", "IdentificationCode");
                Machine.BiosSerialNumber = WmiHelper.GetWmiPropertyValue("Win32_BIOS", "SerialNumber");
                Machine.BiosReleaseDate = WmiHelper.GetWmiPropertyValue("Win32_BIOS", "ReleaseDate");
                Machine.BiosVersion = WmiHelper.GetWmiPropertyValue("Win32_BIOS", "Version");

                Machine.DiskModel = WmiHelper.GetWmiPropertyValue("Win32_DiskDrive", "Model");
                Machine.DiskManufacturer = WmiHelper.GetWmiPropertyValue("Win32_DiskDrive", "Manufacturer");
                // Disk serial comes from a different WMI class than the other disk fields, and
                // each query picks its own first non-empty instance, so these values need not
                // describe the same drive.
                Machine.DiskSerialNumber = WmiHelper.GetWmiPropertyValue("Win32_PhysicalMedia", "SerialNumber");
                Machine.DiskSignature = WmiHelper.GetWmiPropertyValue("Win32_DiskDrive", "Signature");
                Machine.DiskHeads = WmiHelper.GetWmiPropertyValue("Win32_DiskDrive", "TotalHeads");

                Machine.MotherboardModel = WmiHelper.GetWmiPropertyValue("Win32_BaseBoard", "Model");
                Machine.MotherboardManufacturer = WmiHelper.GetWmiPropertyValue("Win32_BaseBoard", "Manufacturer");
                Machine.MotherboardName = WmiHelper.GetWmiPropertyValue("Win32_BaseBoard", "Name");
                Machine.MotherboardSerialNumber = WmiHelper.GetWmiPropertyValue("Win32_BaseBoard", "SerialNumber");

                Machine.VideoControllerDriverVersion = WmiHelper.GetWmiPropertyValue("Win32_VideoController", "DriverVersion");
                Machine.VideoControllerName = WmiHelper.GetWmiPropertyValue("Win32_VideoController", "Name");

                // This overload only reads adapters whose IPEnabled property is "True".
                Machine.NetworkAdapterMACAddress = WmiHelper.GetWmiPropertyValue("Win32_NetworkAdapterConfiguration", "MACAddress", "IPEnabled");
            }
			return Machine;
        }

        /// <summary>
        /// Gets the hardware key of this node: the SHA-256 of its hardware values (not its name or
        /// user), in upper-case hex.
        /// </summary>
        public static string GetId()
        {
            var machine = GetMachine();
            // Name and user are left out, so renaming the machine or changing user keeps the key.
            // The "|" separator keeps empty fields as distinct slots, e.g. "A","" and "","A" give
            // "A|" and "|A".
            string values = string.Join("|", machine.CpuProcessorId, machine.CpuName, machine.BiosSerialNumber, machine.BiosVersion,
                machine.DiskSerialNumber, machine.DiskSignature, machine.MotherboardSerialNumber, machine.NetworkAdapterMACAddress);
            using (var sha256 = System.Security.Cryptography.SHA256.Create())
            {
                // BitConverter gives dash-separated pairs like "AB-01"; removing dashes leaves 64
                // hex characters for the 32-byte hash.
                return BitConverter.ToString(sha256.ComputeHash(System.Text.Encoding.UTF8.GetBytes(values))).Replace("-", string.Empty);
            }
        }

        /// <summary>
        /// Tells whether the hardware key an activation was issued for is not this node's.
        /// </summary>
        public static bool IsDifferentMachine(string hardwareKey, string machineId)
        {
            // Ordinal, case-insensitive, so a key stored in lower case still matches; two nulls
            // count as the same machine.
            return !string.Equals(hardwareKey, machineId, StringComparison.OrdinalIgnoreCase);
        }
    }
}
