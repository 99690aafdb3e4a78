using System.ComponentModel;

namespace ManagementServer
{
    /// <summary>
    /// One saved sort, matched back to its column by UniqueName.
    /// </summary>
    public class SortSetting
    {
        public string UniqueName { get; set; }
        public ListSortDirection SortDirection { get; set; }
    }
}
