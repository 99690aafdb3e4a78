/*
 * Builds the list of device kinds an agent can add (network and XSP), each marked with whether it
 * may be added, and picks a default selection. The constructor reads both permissions from the
 * agent, DeviceTypes builds the list lazily from them, and the first read of SelectedDevice picks
 * network, else XSP, else nothing.
 */
using System.Collections.ObjectModel;
using System.Linq;
using ManagementServer.Assets.Resources;
using ManagementServer.ManagementService;
using ManagementServer.ViewModel.AgentsAndGroups;

namespace ManagementServer.ViewModel.Device
{
	public class SelectDeviceTypeViewModel
	{
		private ObservableCollection<Device> deviceTypes;
		private Device selectedDevice;

		private bool initialLoading = true;

		public SelectDeviceTypeViewModel(AgentGroupViewModel agentGroupViewModel)
		{
			// Only an agent can report which devices it may add, so any other view model is
			// refused.
			if(!(agentGroupViewModel is AgentViewModel))
			{
				throw new System.NotSupportedException();
			}
			var agentViewModel = agentGroupViewModel as AgentViewModel;
			CanAddXspDevice = agentViewModel.CanAddXspDevice();
			CanAddNetworkDevice = agentViewModel.CanAddNetworkDevice();
		}

		public bool CanAddNetworkDevice { get; set; }

		public bool CanAddXspDevice { get; set; }

		public ObservableCollection<Device> DeviceTypes
		{
			get
			{
				if(this.deviceTypes == null)
				{
					this.deviceTypes = new ObservableCollection<Device>();
					// The flags are copied when the list is first built, so later changes to them
					// don't reach existing entries.
					deviceTypes.Add(new Device(ApplicationStrings.NetworkDevice, typeof(AgentNetworkDevice), CanAddNetworkDevice));
					deviceTypes.Add(new Device(ApplicationStrings.XspDevice, typeof(AgentXspDevice), CanAddXspDevice));
				}
				return this.deviceTypes;
			}
		}

		public Device SelectedDevice
		{
			get
			{
				// The default is chosen on the first read only, so a value set before that read is
				// overwritten.
				if (initialLoading)
				{
					initialLoading = false;
					if (CanAddNetworkDevice)
					{
						// deviceTypes is only built by the DeviceTypes getter, so the lookup goes
						// through that getter.
						selectedDevice = DeviceTypes.Single(x => x.DeviceType == typeof(AgentNetworkDevice));
					}
					else if (CanAddXspDevice)
					{
						selectedDevice = DeviceTypes.Single(x => x.DeviceType == typeof(AgentXspDevice));
					}
					else
					{
						selectedDevice = null;
					}
				}
				return this.selectedDevice;
			}

			set
			{
				this.selectedDevice = value;
			}
		}
	}
}
