/*
 * Describes one node in a tree of virtual machines and folders. Each node has a name, a path,
 * selection and root flags, a VirtualMachine or VirtualFolder reference, and child nodes. ToString
 * yields the name.
 */
using System.Collections.ObjectModel;

namespace ManagementServer.ViewModel.Virtualization
{
    public class Machine
    {
        public Machine()
        {
            // Children starts empty rather than null, so nodes can be added at once; its setter
            // can still replace the collection.
            Children = new ObservableCollection<Machine>();
        }
        public ObservableCollection<Machine> Children
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }
        public string Path
        {
            get;
            set;
        }
        public bool IsSelected
        {
            get;
            set;
        }
        public bool IsRoot
        {
            get;
            set;
        }
        public ManagementService.VirtualMachine VMachine
        {
            get;
            set;
        }
        public ManagementService.VirtualFolder VirtualFolder
        {
            get;
            set;
        }
        public override string ToString()
        {
            return System.Convert.ToString(this.Name);
        }
    }
}
