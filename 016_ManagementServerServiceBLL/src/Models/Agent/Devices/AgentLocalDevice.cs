/*
 * Agent-side local backup device described by a path, with its credentials and encryption key; its
 * device type code is 64.
 */
namespace ManagementServer.Service.BLL.Models.Agent.Devices
{
	public class AgentLocalDevice : AgentDevice
	{
		public string Path { get; set; }
		public string Domain { get; set; }
		public string UserName { get; set; }
		public string Password { get; set; }
		public bool Managed { get; set; }
		public string EncryptionKey { get; set; }

		public override int GetDeviceType()
		{
			return 64;
		}
	}
}
