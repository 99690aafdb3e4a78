/*
 * Holds two string constants, Network and Tape, each equal to its own member name.
 */
namespace ManagementServer.Client.Common
{
    public class Paths
    {
        public const string Network = "Network";
                public const string Tape = "Tape";
    }
}
