/*
 * Backs a view for choosing a destination datastore for a VMware virtual machine. The constructor
 * builds a nested VirtualMachinesViewModel for the given agent and hypervisor. FillDataStores has
 * that model load the virtual object hierarchy, then takes over its DataStores collection.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ManagementServer.Client.Common;
using ManagementServer.ManagementService;

namespace ManagementServer.ViewModel.Virtualization {
    public class VMwareVirtualMachineDestinationViewModel : INotifyPropertyChanged {
        private ObservableCollection<VirtualDatastore> dataStores;

        public event PropertyChangedEventHandler PropertyChanged;
        #region Constructors
        public VMwareVirtualMachineDestinationViewModel(Guid agentId, Guid hyperVisorId, IManagementServiceClientFactory managementServiceClientFactory) {
            // Starts with an empty collection so DataStores is not null before the first
            // FillDataStores call.
            this.DataStores = new ObservableCollection<VirtualDatastore>();
            this.ManagementServiceClientFactory = managementServiceClientFactory;
            this.VirtualMachinesHierarchicalViewModel = new VirtualMachinesViewModel(false, this.ManagementServiceClientFactory, agentId, hyperVisorId, true, false, null);
        }
        #endregion

        #region Public properties

        public IManagementServiceClientFactory ManagementServiceClientFactory { get; set; }
        public VirtualMachinesViewModel VirtualMachinesHierarchicalViewModel { get; set; }
        public VMwareVirtualMachineDestinationViewModel ViewModel { get; set; }
        public string VirtualMachineName { get; set; }
        public ObservableCollection<VirtualDatastore> DataStores {
            get { return this.dataStores; }
            set {
                this.dataStores = value;
                // The handler is copied to a local before the null check, so an unsubscribe
                // between the check and the call cannot leave it null.
                PropertyChangedEventHandler handler = this.PropertyChanged;
                if (handler != null) {
                    handler(this, new PropertyChangedEventArgs("DataStores"));
                }
            }
        }
        public bool IsBusy { get; set; }
        public VirtualDatastore SelectedDataStore { get; set; }
        #endregion

        public void FillDataStores(Guid agentId, Guid hyperVisorId, VirtualObjectTypes virtualObjectType, VirtualObject currentVirtualObject)
        {
            this.IsBusy = true;
            this.DataStores.Clear();


            // DataStores on the nested model is read as soon as this returns, so it must be filled
            // by then.
            this.VirtualMachinesHierarchicalViewModel.GetVirtualMachines(agentId, hyperVisorId, virtualObjectType,
                                                                        currentVirtualObject);

            // Assigning through the property raises PropertyChanged, so bound views switch to the
            // new collection.
            this.DataStores = this.VirtualMachinesHierarchicalViewModel.DataStores;

            this.IsBusy = false;


        }

    }
}
