/*
 * Carries the current and requested tab indexes of a tab change, together with a Cancel flag that
 * a handler can set.
 */
namespace ManagementServer.Web.Razor.Components.EventArgs
{
    public class TabIndexChangeEventArgs
    {
        public TabIndexChangeEventArgs(int currentTabIndex, int newTabIndex)
        {
            CurrentTabIndex = currentTabIndex;
            NewTabIndex = newTabIndex;
        }

        public int CurrentTabIndex { get; }

        public int NewTabIndex { get; }

        public bool Cancel { get; set; }
    }
}
