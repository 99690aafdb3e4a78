/*
 * Hosts a folder tree whose view model is either injected or created with a management service
 * client factory. The view model's handlers are wired to the control's first-load and load events.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ManagementServer.Client.Common;

using ManagementServer.ViewModel;

namespace ManagementServer.Views.Wizards
{
    public partial class FolderBrowser
    {
        public FolderBrowser()
            : this(new FolderBrowserViewModel(new ManagementServiceClientFactory()))
        {
            
        }

        public FolderBrowser(FolderBrowserViewModel viewModel)
        {
            InitializeComponent();

            ViewModel = viewModel;
            // The view model is also the data context, so XAML bindings resolve against it.
            DataContext = ViewModel;
            baseControl.FirstLoaded += ViewModel.OnFolderBrowserFirstLoaded;
            Loaded += ViewModel.OnFolderBrowserLoaded;
        }

        public FolderBrowserViewModel ViewModel
        { get; set; }
    }
}
