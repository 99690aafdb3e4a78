/*
 * Device view model that passes "FTP" and the agent view model to the generic base.
 */
namespace ManagementServer.ViewModel.Device
{
	using ManagementServer.ViewModel.AgentsAndGroups;

	public class AgentFtpDeviceViewModel : AgentDeviceViewModel<AgentFtpDeviceViewModel>
	{
		public AgentFtpDeviceViewModel(AgentViewModel agentViewModel)
			: base("FTP", agentViewModel)
		{
		}
	}
}
