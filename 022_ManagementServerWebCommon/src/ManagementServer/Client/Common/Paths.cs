/*
 * Holds two shared string constants whose values match their names.
 */
namespace ManagementServer.Client.Common
{
    public class Paths
    {
        public const string Network = "Network";
        public const string Tape = "Tape";
    }
}
