/*
 * Code-behind for a user control that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace ManagementServer.Views.Wizards.Virtualization
{
    public partial class VMwareVirtualMachinesHierarchical : UserControl
    {
        public VMwareVirtualMachinesHierarchical()
        {
            InitializeComponent();
        }
    }
}
