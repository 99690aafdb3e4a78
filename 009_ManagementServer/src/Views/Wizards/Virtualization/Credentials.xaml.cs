#pragma warning disable 1591

using System.Windows;
using System.Windows.Controls;
using ManagementServer.ViewModel.Virtualization;

#pragma warning restore 1591

namespace ManagementServer.Views.Wizards.Virtualization
{
  /// <summary>
  /// Respresents credentials component
  /// </summary>
  public partial class Credentials : UserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Credentials"/> class.
    /// </summary>
    /// <param name="isVirtualizationReadOnlyMode">Is the virtualization read only.</param>
    /// <param name="username">Nas username.</param>
    /// <param name="password">Nas password.</param>
    public Credentials(bool isVirtualizationReadOnlyMode, string username, string password)
    {
      this.InitializeComponent();
      // In read-only mode the view model gets the supplied username and password; otherwise it
      // gets the box contents right after InitializeComponent, before the user has typed anything.
      this.NasCredentialsViewModel = isVirtualizationReadOnlyMode ? new CredentialsViewModel(username, password) : new CredentialsViewModel(this.tbUserName.Text, this.pbPassword.Password);
      this.DataContext = this.NasCredentialsViewModel;
    }

    /// <summary>
    /// Gets nas credentials view model
    /// </summary>
    public CredentialsViewModel NasCredentialsViewModel { get; private set; }
  }
} 
