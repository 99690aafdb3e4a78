/*
 * Character markers that mark a selection as included ('+') or excluded ('-').
 */
namespace ManagementServer.Web.Common.Models.Jobs
{
    public class SelectionType
    {
        public const char Include = '+';
        public const char Exclude = '-';
    }
}
