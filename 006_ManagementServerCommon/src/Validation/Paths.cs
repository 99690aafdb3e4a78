/*
 * Network is the prefix that IsValidWindowsOrNetworkPath strips from paths starting with
 * "Network\".
 */
namespace ManagementServer.Common.Validation
{
    public class Paths
    {
        public const string Network = "Network";
        public const string Tape = "Tape";
    }
}
