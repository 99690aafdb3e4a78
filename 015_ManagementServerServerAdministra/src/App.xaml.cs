using System.Windows;

namespace ManagementServer.ServerAdministration
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
