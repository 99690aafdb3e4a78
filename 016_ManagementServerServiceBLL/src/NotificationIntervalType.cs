/*
 * Holds the four notification interval names as string constants for callers to compare and store.
 */
namespace ManagementServer.Service.BLL
{
    public class NotificationIntervalType
    {
        public const string Daily     = "Daily";
        public const string Weekly    = "Weekly";
        public const string Monthly   = "Monthly";
        public const string Immediate = "Immediate";
    }
}
