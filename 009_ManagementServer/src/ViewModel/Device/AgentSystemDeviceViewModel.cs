/*
 * Device view model that passes "System" and the agent view model to the generic base.
 */
namespace ManagementServer.ViewModel.Device
{
	using ManagementServer.ViewModel.AgentsAndGroups;

	public class AgentSystemDeviceViewModel : AgentDeviceViewModel<AgentSystemDeviceViewModel>
	{
		public AgentSystemDeviceViewModel(AgentViewModel agentViewModel)
			: base("System", agentViewModel)
		{
		}
	}
}
