/*
 * Models the agent's virtualization state: a configuration that asks the backup engine whether
 * virtual-machine work is allowed, the hypervisor records it exposes, and inventory objects linked
 * upward by Parent. IsVirtualizationEnabled goes to the engine through IBackupClientService on
 * every read, whereas GetHyperVisors hands back a list held in memory. Hypervisor and machine
 * records share their base fields, and subclasses add only what differs, such as IsLocal on
 * Hyper-V.
 */
using System;
using System.Collections.Generic;

namespace ALVONO
{
    /// <summary>
    /// The client's virtualization settings: whether the engine allows virtual-machine work on this operating system,
    /// and the hypervisors configured for it.
    /// </summary>
    public interface IConfiguration
    {
        bool IsVirtualizationEnabled { get; }

        List<IHypervisor> GetHyperVisors();
    }

    public class VirtualizationConfiguration : IConfiguration
    {
        private readonly IBackupClientService backupClientService;
        /// <summary>
        /// Starts empty and is returned as the same instance by GetHyperVisors, so entries one
        /// caller adds or removes are seen by every later caller.
        /// </summary>
        private readonly List<IHypervisor> hyperVisors = new List<IHypervisor>();

        public VirtualizationConfiguration(IBackupClientService backupClientService)
        {
            this.backupClientService = backupClientService;
        }

        public bool IsVirtualizationEnabled
        {
            get
            {
                int oemId, isEnableReplication, isEnableSfrb, isVirtualizationOsAllowed;
                string type, versionNumber, licenseType, license;
                // Each read makes a fresh engine call that fills eight out values; only the last
                // is used, and the rest are discarded.
                backupClientService.GetClientDetail(out oemId, out type, out versionNumber, out licenseType, out license,
                    out isEnableReplication, out isEnableSfrb, out isVirtualizationOsAllowed);
                // Only exactly 1 counts as enabled; 0 or any other value, such as 2 or -1, gives
                // false.
                return isVirtualizationOsAllowed == 1;
            }
        }

        public List<IHypervisor> GetHyperVisors()
        {
            return hyperVisors;
        }
    }

    public interface IHypervisor
    {
        Guid HypervisorId { get; }
        string Name { get; }
        string Address { get; }
        string UserName { get; }
        string Password { get; }
    }

    public abstract class HyperVisor : IHypervisor
    {
        public Guid HypervisorId { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    public class HyperVHyperVisor : HyperVisor
    {
        /// <summary>
        /// Only the Hyper-V record carries this flag; a VMware record has nothing beyond the shared
        /// fields.
        /// </summary>
        public bool IsLocal { get; set; }
    }

    public class VMwareHyperVisor : HyperVisor
    {
    }

    public interface IHypervisorFactory
    {
    }

    public class HypervisorFactory : IHypervisorFactory
    {
    }

    public interface IVirtualMachineFactory
    {
    }

    public class VirtualMachineFactory : IVirtualMachineFactory
    {
    }

    public interface IJobFactory
    {
    }

    public class JobFactory : IJobFactory
    {
    }

    public interface ISettingsFactory
    {
    }

    public class SettingsFactory : ISettingsFactory
    {
    }

    /// <summary>
    /// An object of a hypervisor's inventory: a folder, a datastore or a virtual machine, under its parent.
    /// </summary>
    public abstract class VirtualObject
    {
        public string Name { get; set; }
        /// <summary>
        /// Each object points up to its parent, so the tree is walked from leaf to root; nothing
        /// here links a parent to its children.
        /// </summary>
        public VirtualObject Parent { get; set; }
    }

    public class Folder : VirtualObject
    {
    }

    public abstract class VirtualMachine : VirtualObject
    {
        public Guid VirtualMachineId { get; set; }
        public Guid HypervisorId { get; set; }
    }

    public class VMwareMachine : VirtualMachine
    {
    }

    public class HyperVMachine : VirtualMachine
    {
    }
}
