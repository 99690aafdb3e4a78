/*
 * Holds a connected flag, a count named Total and a status text, with no logic of its own.
 */
namespace ManagementServer.Web.Common.Models.Agents
{
    public class ConnectedAgentViewModel
    {
        public bool Connected { get; set; }
        public long Total { get; set; }
        public string Status { get; set; }
    }
}
