/*
 * String constants for the Network and Tape path names.
 */
namespace ManagementServer.Client.Common
{
    public class Paths
    {
        public const string Network = "Network";
        public const string Tape = "Tape";
    }
}
