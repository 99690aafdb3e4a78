/*
 * Shows a folder tree beside a grid that lists the children of the folder selected in that tree.
 * Both are driven by the inner FolderBrowser's view model, and the write-only properties here only
 * forward values to it. Double-clicking a folder row in the grid browses the tree to that folder.
 * Grid selection changes are raised again as FileSelectionChanged for the hosting dialog. The
 * grid's first column follows ShowCheckBoxes, applied when the property is set and again on
 * Loaded.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ManagementServer.ManagementService;
using ManagementServer.ViewModel;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace ManagementServer.Views.Wizards
{
    public partial class FileSystemBrowser
    {
        private bool showCheckBoxes;
        public delegate void FileSelectionChangedHandler(object sender, SelectionChangeEventArgs e);
        public event FileSelectionChangedHandler FileSelectionChanged;

        public FileSystemBrowser()
        {
            InitializeComponent();

            Loaded += OnFileSystemBrowserLoaded;

            // Passing true registers the handler for double-clicks that another element has
            // already marked handled, so grid cells still report them.
            GridView.AddHandler(GridViewCellBase.CellDoubleClickEvent, new EventHandler<RadRoutedEventArgs>(OnCellDoubleClick), true);

            GridView.SelectionChanged += OnGridViewSelectionChanged;

            FolderBrowser.ViewModel.FolderSelectionChanged += OnFolderBrowserFolderSelectionChanged;
        }

        /// <summary>
        /// Setting this immediately updates both the tree's check boxes and the grid's first
        /// column.
        /// </summary>
        public bool ShowCheckBoxes
        {
            get
            {
                return showCheckBoxes;
            }
            set
            {
                showCheckBoxes = value;
                UpdateView();
            }
        }

        public Guid AgentGuid
        {
            set { FolderBrowser.ViewModel.AgentGuid = value; }
        }

        public string MachineName
        {
            set { FolderBrowser.ViewModel.MachineName = value; }
        }

        public IEnumerable<BackupPolicySelection> PreviouslyCheckedItems
        {
            set
            { FolderBrowser.ViewModel.PreviouslyCheckedItems = value; }
        }

        public BrowserTypes BrowserType
        {
            set
            { FolderBrowser.ViewModel.BrowserType = value; }
        }

        /// <summary>
        /// The star widths split the row 34:1:65 between the tree, the splitter and the grid.
        /// Hiding the grid gives the tree the whole width and switches the browser to disk and
        /// partition objects.
        /// </summary>
        public void SetGridVisibility(bool showGrid)
        {
            if (showGrid)
            {
                FolderColumn.Width = new GridLength(0.34, GridUnitType.Star);
                SplitterColumn.Width = new GridLength(0.01, GridUnitType.Star);
                GridviewColumn.Width = new GridLength(0.65, GridUnitType.Star);
                BrowserType = BrowserTypes.BackupSourceObjects;
            }
            else
            {
                FolderColumn.Width = new GridLength(1.00, GridUnitType.Star);
                SplitterColumn.Width = new GridLength(0, GridUnitType.Star);
                GridviewColumn.Width = new GridLength(0, GridUnitType.Star);
                BrowserType = BrowserTypes.DiskAndPartitionBackupSourceObjects;
            }
        }

        public List<TreeViewObjectViewModel> GetCheckedItems()
        {
            return FolderBrowser.ViewModel.GetCheckedItems();
        }

        private void OnCellDoubleClick(object sender, RadRoutedEventArgs args)
        {
            GridViewCellBase cell = args.OriginalSource as GridViewCellBase;

            // Header cells and clicks outside a cell are ignored.
            if (cell == null || cell is GridViewHeaderCell)
            {
                return;
            }

            TreeViewObjectViewModel item = cell.ParentRow.Item as TreeViewObjectViewModel;
            if (item == null)
                return;

            // Only folder rows navigate. DisplayType is a string, so it is compared with the enum
            // member's name.
            if (item.DisplayType == BackupSourceObjectType.Folder.ToString())
            {
                FolderBrowser.ViewModel.BrowseTo(item.TreePath);
            }
        }

        private void OnFolderBrowserFolderSelectionChanged(TreeViewObjectViewModel item)
        {
            // The grid shows the children of whichever folder the tree reports as selected.
            GridView.ItemsSource = item.Items;
        }

        private void OnGridViewSelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            if (FileSelectionChanged != null)
            { FileSelectionChanged(sender, e); }
        }

        private void OnFileSystemBrowserLoaded(object sender, RoutedEventArgs e)
        {
            UpdateView();
        }

        private void OnGridViewCheckBoxClick(object sender, RoutedEventArgs e)
        {
            ManagementServer.Controls.CheckBoxEx box = sender as ManagementServer.Controls.CheckBoxEx;
            if (box == null)
                return;

            TreeViewObjectViewModel item = box.DataContext as TreeViewObjectViewModel;
            // The check state goes to the shared view model so that the tree and the grid agree on
            // what is checked.
            FolderBrowser.ViewModel.ToggleCheckMain(item, box.CheckedState);
        }

        private void UpdateView()
        {
           FolderBrowser.ViewModel.ShowCheckBoxes = ShowCheckBoxes;
            // Column 0 is the check box column, so it is shown only when check boxes are enabled.
            GridView.Columns[0].IsVisible = ShowCheckBoxes;
        }
    }
}
