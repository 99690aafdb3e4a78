/*
 * Creates the view model with a real MessageBoxService and makes it the DataContext for the XAML
 * bindings. Initialize looks up the service and reads configuration files, and it runs on the
 * Loaded event rather than in the constructor.
 */
using System.Windows;

namespace ManagementServer.ServerAdministration
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly ServerAdministratorViewModel viewModel;

        public MainWindow()
        {
            InitializeComponent();
            var messageBoxService = new MessageBoxService();
            viewModel = new ServerAdministratorViewModel(messageBoxService);
            DataContext = viewModel;
            Loaded += MainWindow_Loaded;
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            viewModel.Initialize();
        }
    }
}
