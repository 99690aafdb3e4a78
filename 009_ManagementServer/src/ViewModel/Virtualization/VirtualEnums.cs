/*
 * Enumerations for virtualization wizards; the Description attributes give readable labels for
 * each virtual job type.
 */
using System.ComponentModel;

namespace ManagementServer.ViewModel.Virtualization
{
    public enum WizardAction { Add, ViewOrEdit }
    public enum HostType { VMware, Hyperv }

    public enum VirtualJobTypes
    {
        [Description("HyperV FileLevel")]
        HyperVFileLevel,
        [Description("HyperV Replication")]
        HyperVReplication,
        [Description("VMware FileLevel")]
        VMwareFileLevel,
        [Description("VMware Replication")]
        VMwareReplication
    }
}
