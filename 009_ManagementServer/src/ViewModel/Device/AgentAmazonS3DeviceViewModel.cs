/*
 * Device view model that passes "Amazon S3" and the agent view model to the generic base.
 */
namespace ManagementServer.ViewModel.Device
{
	using ManagementServer.ViewModel.AgentsAndGroups;

	public class AgentAmazonS3DeviceViewModel : AgentDeviceViewModel<AgentAmazonS3DeviceViewModel>
	{
		public AgentAmazonS3DeviceViewModel(AgentViewModel agentViewModel)
			: base("Amazon S3", agentViewModel)
		{
		}
	}
}
