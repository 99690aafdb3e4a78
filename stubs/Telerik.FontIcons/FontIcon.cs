// Stands in for Telerik.FontIcons.FontIcon: the icon names the Blazor UI uses. The Telerik stand-in renders each
// as a span with the kendo class "k-i-<kebab-case name>".
namespace Telerik.FontIcons
{
    public enum FontIcon
    {
        Cancel,
        Clock,
        Download,
        FileCsv,
        FileExcel,
        Gear,
        Pencil,
        Plus,
        Save,
        Settings,
        Trash,
        Upload,
        UserAdd
    }
}
