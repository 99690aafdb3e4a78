/*
 * Holds path prefix constants; ValidationExtensions checks Network at the start of Windows paths.
 */
namespace ManagementServer.Client.Common
{
    public class Paths
    {
        public const string Network = "Network";
        public const string Tape = "Tape";
    }
}
