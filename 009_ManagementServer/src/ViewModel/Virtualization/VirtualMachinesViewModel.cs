/*
 * Loads hypervisor inventory for a tree and a grid by asking a management service client for the
 * virtual objects under a folder, then sorts each reply into machines, folders and datastores held
 * in observable collections. The constructor picks one of three setups: a placeholder with only a
 * root label, a read-only setup that stores just the client factory and destination flag, or a
 * live setup that wires the tree commands and fetches the top level. Tree expansion and selection
 * commands find the clicked item's folder, link it to its parent item's folder and call
 * GetVirtualMachines again, so each reply fills the Children of SelectedVirtualMachine. Each fetch
 * sets IsBusy, and every return path of its completion handler clears it again. Property setters
 * raise PropertyChanged only when the stored value changes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Resources;

using Microsoft.Practices.EnterpriseLibrary.Common.Utility;

using ManagementServer.Assets.Resources;
using ManagementServer.Client.Common;
using ManagementServer.Helpers;
using ManagementServer.ManagementService;

using Telerik.Windows;
using Telerik.Windows.Controls;

namespace ManagementServer.ViewModel.Virtualization
{
    public class VirtualMachinesViewModel : INotifyPropertyChanged
    {
        #region data member
        private IManagementServiceClientFactory _managementServiceClientFactory;
        /// <summary>
        /// Supplies the localized root labels, looked up by HostType names. The same Hyper-V label
        /// is also searched for in tree item paths to detect the Hyper-V subtree.
        /// </summary>
        private readonly ResourceManager resourceManager = ApplicationStrings.ResourceManager;
        private DelegateCommand _vmwareVirtualMachineLoadOnDemandCommand;
        private DelegateCommand _VMwareVirtualMachineSelectionChangedCommand;
        private DelegateCommand _virtualMachineRowSelectionChangedCommand;
        private Machine _selectedMachine;
        private ObservableCollection<Machine> _virtualMachines;
        private ObservableCollection<VirtualDatastore> _dataStores;
        private string _rootNodePath;
        private string _parentNodePath;
        private string _destinationDataCenterParentNodePath;
        private bool _isHyperVEnabled;
        private bool _isBusy;
        /// <summary>
        /// Set only on the placeholder constructor path and fixed after that. When true, each fetch
        /// empties DataStores before refilling it.
        /// </summary>
        private readonly bool _isRestoreEnabled;
        private Machine _selectedVirtualMachine;
        private ObservableCollection<Machine> _machineDetails;
        private ObservableCollection<Machine> _children;
        private Guid _agentId;
        private Guid _hypervisorId;
        private VirtualObject _destinationDataCenterFolderPath;
        private bool _isVMWareVirtualMachineDestination;
        /// <summary>
        /// Tree item whose on-demand load is pending. The fetch handler turns off its loading
        /// indicator when a reply holds no objects or no folders.
        /// </summary>
        private RadTreeViewItem _vmwareVirtualMachineItem; 
        #endregion

        #region ctor
        public VirtualMachinesViewModel(bool isHyperV,
            IManagementServiceClientFactory managementServiceClientFactory, Guid agentId, Guid hypervisorId,
            bool isVMwareVirtualMachineDestination, bool isReadOnly, string virtualMachineName)
        {
            VirtualMachines = new ObservableCollection<Machine>();
            MachineDetails = new ObservableCollection<Machine>();
            Children = new ObservableCollection<Machine>();
            DataStores = new ObservableCollection<VirtualDatastore>();

            // Created before any early return, so grid row selection works in all three setups.
            VirtualMachineRowSelectionChangedCommand = new DelegateCommand(a => LoadVirtualMachinesOnSelection(a),
                                                                       p => true);

            // Placeholder setup: no name and both ids empty. virtualMachineName is used only in
            // this test.
            if (virtualMachineName == null && agentId == Guid.Empty && hypervisorId == Guid.Empty)
            {
                // A non-null SelectedVirtualMachine makes later fetched folders go into its
                // Children instead of becoming new roots.
                SelectedVirtualMachine = new Machine();
                AddTreeNodeText(isHyperV);
                _isRestoreEnabled = true;
                return;
            }

            VMwareVirtualMachineDestination = isVMwareVirtualMachineDestination;
            ManagementServiceClientFactory = managementServiceClientFactory;

            // Read-only setup returns before the ids are stored and before the tree commands
            // exist, so those command properties stay null and nothing is fetched.
            if (isReadOnly) return;

            AgentId = agentId;
            HypervisorId = hypervisorId;

            VMwareVirtualMachineLoadOnDemandCommand = new DelegateCommand(a => LoadVMwareVirtualMachinesLoadOnDemand(a),
                                                                          p => true);
            VMwareVirtualMachineSelectionChangedCommand = new DelegateCommand(
                a => LoadVMwareVirtualMachinesOnSelection(a), p => true);

            IsHyperVEnabled = isHyperV;
            // For Hyper-V a single label node is the root. For VMware the roots come from the
            // fetch reply instead.
            if (IsHyperVEnabled) AddTreeNodeText(IsHyperVEnabled);

            // A null current object asks for the top level; each result then gets IsRoot set and
            // its bare name as Path.
            GetVirtualMachines(AgentId, HypervisorId, VirtualObjectTypes.AllObjects, null);
        }
        #endregion
        #region public methods
        /// <summary>
        /// Asynchronous: the method only starts the request and returns, and the reply is applied
        /// later by the one-shot handler below. currentVirtualObject is the folder to list, or null
        /// for the top level.
        /// </summary>
        public void GetVirtualMachines(Guid agentId, Guid hyperVisorId, VirtualObjectTypes virtualObjectType, VirtualObject currentVirtualObject)
        {
            IsBusy = true;
            // A new client is created for each call, so overlapping fetches each have their own
            // handler and client.
            var client = ManagementServiceClientFactory.Create();
            // Declared as null first so the lambda can refer to itself and unsubscribe on first
            // completion.
            EventHandler<GetVirtualObjectsCompletedEventArgs> getVirtualObjectsCompleted = null;
            getVirtualObjectsCompleted = (s, e) =>
            {
                client.GetVirtualObjectsCompleted -= getVirtualObjectsCompleted;
                if (e.Error != null)
                {
                    IsBusy = false;
                    WcfExceptions.HandleWcfException(e.Error);
                    return;
                }

                var virtualObjects = e.Result;

                // These collections are emptied before the null check, so a null reply leaves them
                // empty.
                MachineDetails.Clear();
                Children.Clear();
                // Without restore enabled, datastores from successive fetches build up in the list
                // and are sorted together.
                if (_isRestoreEnabled)
                    DataStores.Clear();
                // Clearing the selected node's children means re-expanding a node replaces its
                // children instead of adding duplicates.
                if (SelectedVirtualMachine != null)
                    SelectedVirtualMachine.Children.Clear();

                if (virtualObjects == null)
                {
                    IsBusy = false;
                    return;
                }

                int virtualObjectsCount = virtualObjects.Count();
                // Counted before the loop. The folder count is used at the end to stop the loading
                // indicator of a node that has no subfolders.
                int virtualFolderCount = virtualObjects.Count(x => x is VirtualFolder);

                // An empty reply while a tree item is loading stops its indicator and returns
                // early. With no pending item, the loop runs zero times and the method reaches the
                // same end state.
                if (virtualObjectsCount == 0 && VMwareVirtualMachineItem != null)
                {
                    IsBusy = false;
                    VMwareVirtualMachineItem.IsLoadingOnDemand = false;
                    return;
                }

                foreach (var virtualObject in virtualObjects)
                {
                    var machine = new Machine();
                    string name = virtualObject.Name;

                    if (currentVirtualObject == null)
                    {
                        machine.IsRoot = true;
                        machine.Path = name;
                    }
                    // The as cast gives null for machines and datastores. GetParentVirtualObject
                    // later reads this field to build the parent chain.
                    machine.VirtualFolder = virtualObject as VirtualFolder;

                    if (virtualObject is VirtualFolder || virtualObject is VirtualMachine)
                    {
                        machine.Name = name;

                        // Example: RootNodePath "DC1" and name "vm01" give "\DC1\vm01". With
                        // RootNodePath null the result is "\vm01". RootNodePath is not assigned
                        // anywhere in this class.
                        if (currentVirtualObject != null)
                        {
                            machine.Path = RootNodePath == null
                                               ? string.Format(@"\{0}", name)
                                               : string.Format(@"\{0}\{1}", RootNodePath, name);
                        }


                        if (virtualObject is VirtualMachine && !IsHyperVEnabled && (virtualObject is VirtualFolder))
                            VirtualMachines.Add(machine);

                        // Every machine in the reply goes to MachineDetails for the grid, whatever
                        // the hypervisor type.
                        if (virtualObject is VirtualMachine)
                        {
                            var vm = virtualObject as VirtualMachine;
                            machine.VMachine = vm;
                            MachineDetails.Add(machine);
                        }

                        // Trace for a live VMware first fetch where SelectedVirtualMachine is null
                        // and the reply is [FolderA, FolderB]: FolderA becomes the selected node
                        // and a root in VirtualMachines, and FolderB is then added to
                        // FolderA.Children. Under Hyper-V no folder nodes are added.
                        if (virtualObject is VirtualFolder && !IsHyperVEnabled)
                        {
                            if (SelectedVirtualMachine == null)
                            {
                                SelectedVirtualMachine = new Machine();
                                SelectedVirtualMachine = machine;
                                VirtualMachines.Add(machine);
                            }
                            else
                            {
                                SelectedVirtualMachine.Children.Add(machine);
                            }
                        }
                    }
                    else if (virtualObject is VirtualDatastore)
                    {
                        // Only the name is copied into the new datastore.
                        var dataStore = new VirtualDatastore { Name = name };
                        DataStores.Add(dataStore);
                    }
                }

                if (DataStores.Count > 0)
                {
                    // ToArray takes the sorted snapshot before Clear. A lazy OrderBy enumerated
                    // after Clear would yield nothing. The sort is needed because
                    // ObservableCollection has no in-place sort.
                    var sortedDataStores = DataStores.OrderBy(x => x.Name).ToArray();
                    DataStores.Clear();
                    // ForEach here is the Enterprise Library enumerable extension imported above.
                    sortedDataStores.ForEach(sortedDataStore => DataStores.Add(sortedDataStore));
                }

                if (virtualFolderCount == 0 && VMwareVirtualMachineItem != null)
                    VMwareVirtualMachineItem.IsLoadingOnDemand = false;

                IsBusy = false;
            };
            client.GetVirtualObjectsCompleted += getVirtualObjectsCompleted;
            // Returns at once; the handler above runs when the service replies.
            client.GetVirtualObjectsAsync(agentId, hyperVisorId, currentVirtualObject, virtualObjectType);
        }

        /// <summary>
        /// Adds one root node with the localized Hyper-V or VMware label. Its Path is null, while
        /// fetched top-level roots carry their name as Path.
        /// </summary>
        private void AddTreeNodeText(bool isHyperV)
        {
            var machine = new Machine
            {
                Name = isHyperV
                           ? resourceManager.GetString(HostType.Hyperv.ToString())
                           : resourceManager.GetString(HostType.VMware.ToString()),
                Path = null
            };

            VirtualMachines.Add(machine);
        }
        #endregion

        #region command and methods

        /// <summary>
        /// Like every public property below, the setter returns early when the value is unchanged,
        /// so bindings get PropertyChanged only on a real change.
        /// </summary>
        public IManagementServiceClientFactory ManagementServiceClientFactory
        {
            get { return _managementServiceClientFactory; }
            set
            {
                if (_managementServiceClientFactory == value) return;
                _managementServiceClientFactory = value;
                OnPropertyChanged("ManagementServiceClientFactory");
            }
        }

        public DelegateCommand VMwareVirtualMachineLoadOnDemandCommand
        {
            get
            {
                return _vmwareVirtualMachineLoadOnDemandCommand;
            }
            set 
            {
                if (_vmwareVirtualMachineLoadOnDemandCommand == value)
                {
                    return;
                }
                _vmwareVirtualMachineLoadOnDemandCommand = value;
                OnPropertyChanged("VMwareVirtualMachineLoadOnDemandCommand");
            }
        }

        public DelegateCommand VMwareVirtualMachineSelectionChangedCommand
        {
            get
            {
                return _VMwareVirtualMachineSelectionChangedCommand;
            }
            set 
            {
                if (_VMwareVirtualMachineSelectionChangedCommand == value)
                {
                    return;
                }
                _VMwareVirtualMachineSelectionChangedCommand = value;
                OnPropertyChanged("VMwareVirtualMachineSelectionChangedCommand");
            }
        }


        public DelegateCommand VirtualMachineRowSelectionChangedCommand 
        {
            get
            {
                return _virtualMachineRowSelectionChangedCommand;
            }
            set 
            {
                if (_virtualMachineRowSelectionChangedCommand == value)
                {
                    return;
                }
                _virtualMachineRowSelectionChangedCommand = value;
                OnPropertyChanged("VirtualMachineRowSelectionChangedCommand");
            }
        }

        public Machine SelectedMachine
        {
            get
            {
                return _selectedMachine;
            }
            set
            {
                if (_selectedMachine == value)
                {
                    return;
                }
                _selectedMachine = value;
                OnPropertyChanged("SelectedMachine");
            }
        }
        
        public ObservableCollection<Machine> VirtualMachines
        {
            get
            {
                return _virtualMachines;
            }
            set 
            {
                if (_virtualMachines == value)
                {
                    return;
                }
                _virtualMachines = value;
                OnPropertyChanged("VirtualMachines");
            }
        }

        public ObservableCollection<VirtualDatastore> DataStores
        {
            get
            {
                return _dataStores;
            }
            set
            {
                if (_dataStores == value)
                {
                    return;
                }
                _dataStores = value;
                OnPropertyChanged("DataStores");
            }
        }

        public string RootNodePath
        {
            get
            {
                return _rootNodePath;
            }
            set 
            {
                // Path values compare case-insensitively, so changing only the letter case keeps
                // the old string and raises nothing. The same holds for the next two path
                // properties.
                if (string.Equals(_rootNodePath, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                _rootNodePath = value;
                OnPropertyChanged("RootNodePath");
            }
        }

        public string ParentNodePath
        {
            get
            {
                return _parentNodePath;
            }
            set 
            {
                if (string.Equals(_parentNodePath, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                _parentNodePath = value;
                OnPropertyChanged("ParentNodePath");
            }
        }

        public string DestinationDataCenterParentNodePath
        {
            get
            {
                return _destinationDataCenterParentNodePath;
            }
            set 
            {
                if (string.Equals(_destinationDataCenterParentNodePath, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                _destinationDataCenterParentNodePath = value;
                OnPropertyChanged("DestinationDataCenterParentNodePath");
            }
        }

        public bool IsHyperVEnabled
        {
            get
            {
                return _isHyperVEnabled;
            }
            set
            {
                if (_isHyperVEnabled == value)
                {
                    return;
                }
                _isHyperVEnabled = value;
                OnPropertyChanged("IsHyperVEnabled");
            }
        }

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                if (_isBusy == value)
                {
                    return;
                }
                _isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        public Machine SelectedVirtualMachine
        {
            get
            {
                return _selectedVirtualMachine;
            }
            set
            {
                if (_selectedVirtualMachine == value)
                {
                    return;
                }
                _selectedVirtualMachine = value;
                OnPropertyChanged("SelectedVirtualMachine");
            }
        }
        
        public ObservableCollection<Machine> MachineDetails
        {
            get
            {
                return _machineDetails;
            }
            set 
            {
                if (_machineDetails == value)
                {
                    return;
                }
                _machineDetails = value;
                OnPropertyChanged("MachineDetails");
            }
        }

        public ObservableCollection<Machine> Children
        {
            get
            {
                return _children;
            }
            set 
            {
                if (_children == value)
                {
                    return;
                }
                _children = value;
                OnPropertyChanged("Children");
            }
        }

        public Guid AgentId 
        {
            get
            {
                return _agentId;
            }
            set 
            {
                if (_agentId == value)
                {
                    return;
                }
                _agentId = value;
                OnPropertyChanged("AgentId");
            }
        }

        public Guid HypervisorId 
        {
            get
            {
                return _hypervisorId;
            }
            set 
            {
                if (_hypervisorId == value)
                {
                    return;
                }
                _hypervisorId = value;
                OnPropertyChanged("HypervisorId");
            }
        }

        public VirtualObject DestinationDataCenterFolderPath 
        {
            get
            {
                return _destinationDataCenterFolderPath;
            }
            set 
            {
                if (_destinationDataCenterFolderPath == value)
                {
                    return;
                }
                _destinationDataCenterFolderPath = value;
                OnPropertyChanged("DestinationDataCenterFolderPath");
            }
        }

        public bool VMwareVirtualMachineDestination 
        {
            get
            {
                return _isVMWareVirtualMachineDestination;
            }
            set 
            {
                if (_isVMWareVirtualMachineDestination == value)
                {
                    return;
                }
                _isVMWareVirtualMachineDestination = value;
                OnPropertyChanged("VMwareVirtualMachineDestination");
            }
        }

        /// <summary>
        /// Private, but its setter still raises PropertyChanged like the public properties do.
        /// </summary>
        private RadTreeViewItem VMwareVirtualMachineItem
        {
            get
            {
                return _vmwareVirtualMachineItem;
            }
            set 
            {
                if (_vmwareVirtualMachineItem == value)
                {
                    return;
                }
                _vmwareVirtualMachineItem = value;
                OnPropertyChanged("VMwareVirtualMachineItem");
            }
        }

        /// <summary>
        /// Expects RadRoutedEventArgs whose Source is the expanding tree item. Items under the
        /// Hyper-V label are not fetched. Instead, IsHyperVEnabled is switched on, and from then on
        /// the fetch handler skips folder nodes.
        /// </summary>
        private void LoadVMwareVirtualMachinesLoadOnDemand(object param)
        {
            var eventArgs = param as RadRoutedEventArgs;
            VMwareVirtualMachineItem = eventArgs.Source as RadTreeViewItem;

            if (VMwareVirtualMachineItem.FullPath.Contains(resourceManager.GetString(HostType.Hyperv.ToString())))
            {
                VMwareVirtualMachineItem.IsLoadingOnDemand = false;
                IsHyperVEnabled = true;
                return;
            }

            SelectedVirtualMachine = new Machine();
            // The expanding node's Machine becomes the selected node, so the folders that are
            // fetched are added to its Children.
            SelectedVirtualMachine = VMwareVirtualMachineItem.Item as Machine;
            VirtualObject parentVirtualObject = GetParentVirtualObject(VMwareVirtualMachineItem, SelectedVirtualMachine.VirtualFolder);

            // In destination mode, only non-root items record their full path and folder for the
            // caller to read back.
            if (VMwareVirtualMachineDestination && VMwareVirtualMachineItem.ParentItem != null)
            {
                DestinationDataCenterParentNodePath = VMwareVirtualMachineItem.FullPath;
                DestinationDataCenterFolderPath = parentVirtualObject;
            }

            // Lists the contents of the expanded folder. A root item with no folder passes null,
            // which fetches the top level again.
            GetVirtualMachines(AgentId, HypervisorId, VirtualObjectTypes.AllObjects, parentVirtualObject);
        }

        private void LoadVMwareVirtualMachinesOnSelection(object param)
        {
            var eventArgs = param as SelectionChangedEventArgs;
            var parent = eventArgs.OriginalSource as RadTreeView;
            if (parent.SelectedItems.Count == 0) return;

            // The selected container supplies SelectedVirtualMachine, so the
            // fetched folders are added to that machine's Children. Nothing is loaded when the
            // selection is empty or the selected item has no container. AddedItems is expected to
            // hold at least one Machine.
            var radTreeViewItem = parent.SelectedContainer;
            if (radTreeViewItem == null) return;

            SelectedVirtualMachine = new Machine();
            var machine = radTreeViewItem.Item as Machine;
            SelectedVirtualMachine = machine;

            var addedItems = eventArgs.AddedItems;
            var addedMachine = addedItems[0] as Machine;

            // The folder comes from the newly added machine, but its parent link comes from the
            // selected container's ParentItem.
            VirtualObject parentVirtualObject = GetParentVirtualObject(radTreeViewItem, addedMachine.VirtualFolder);

            GetVirtualMachines(AgentId, HypervisorId, VirtualObjectTypes.AllObjects, parentVirtualObject);
        }

        /// <summary>
        /// Sets the folder's Parent to the parent tree item's folder and returns the same folder
        /// object, so the request carries the chain to the service. Example: expanding "Linux"
        /// under "DC1" sets Linux.Parent to DC1's folder. Root items and null folders are returned
        /// unchanged.
        /// </summary>
        private VirtualFolder GetParentVirtualObject(RadTreeViewItem vmwareVirtualMachineItem, VirtualFolder vfolder)
        {
            if (vmwareVirtualMachineItem.ParentItem != null && vfolder != null)
            {
                var parentSelectedVirtualMachine = vmwareVirtualMachineItem.ParentItem.Item as Machine;
                vfolder.Parent = parentSelectedVirtualMachine.VirtualFolder;
            }
            return vfolder;
        }

        /// <summary>
        /// Handles grid row selection. Anything other than RadRoutedEventArgs, or an empty
        /// selection, leaves SelectedMachine as it was.
        /// </summary>
        private void LoadVirtualMachinesOnSelection(object param)
        {
            var eventArgs = param as RadRoutedEventArgs;
            if (eventArgs == null) return;

            var gridView = eventArgs.OriginalSource as RadGridView;
            var machine = (Machine)gridView.SelectedItem;
            if (machine == null) return;

            SelectedMachine = machine;
        }
        #endregion

        #region helper method to rase event

        /// <summary>
        /// The handler is copied to a local first, so a subscriber that leaves between the null
        /// check and the call cannot cause a null invocation. It is virtual so derived view models
        /// can change how the event is raised.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            var evt = PropertyChanged;
            if (evt != null)
            {
                evt(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
