/*
 * Models one node of a tree of backup source objects for a bound tree view. The copy constructor
 * clones a node and, recursively, its children, linking each copied child to its new parent.
 * TreePath is derived by walking Parent links up to the root, which is why Name and Parent changes
 * also announce TreePath. FindChild searches the subtree depth-first by Path. Every setter skips
 * equal values and raises PropertyChanged only on a real change.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ManagementServer.Controls;
using ManagementServer.Helpers.Extensions;
using ManagementServer.ManagementService;

namespace ManagementServer.ViewModel
{
	public class TreeViewObjectViewModel : INotifyPropertyChanged
	{
		/// <summary>
		/// Separator placed before each Name when TreePath is built.
		/// </summary>
		private const char DELIMITER = '|';
		private bool isExpanded;
		private string m_DisplayType;
		private bool m_LoadedItems;
		private ObservableCollection<TreeViewObjectViewModel> m_Items;
		private DateTime m_Modified;
		private string m_Name;
		private string m_Path;
		private Int64 m_SizeInBytes;
		private BackupSourceObjectType m_Type;
		private TreeViewObjectViewModel m_Parent;
		private bool m_ShowCheckBoxes;
		/// <summary>
		/// New nodes start unchecked until a caller sets CheckedState.
		/// </summary>
		private CheckedStates checkedState = CheckedStates.Unchecked;

		public TreeViewObjectViewModel()
		{
			// Items is never null after construction, so FindChild and the copy constructor can
			// iterate it without a check.
			Items = new ObservableCollection<TreeViewObjectViewModel>();
		}

		/// <summary>
		/// LoadedItems and Parent are not copied, so the top copied node keeps a null Parent until
		/// a caller sets one.
		/// </summary>
		public TreeViewObjectViewModel(TreeViewObjectViewModel model) : this()
		{
			DisplayType = model.DisplayType;
			CheckedState = model.CheckedState;
			IsExpanded = model.IsExpanded;
			Modified = model.Modified;
			Name = model.Name;
			Path = model.Path;
			SizeInBytes = model.SizeInBytes;
			Type = model.Type;
			ShowCheckBoxes = model.ShowCheckBoxes;

			foreach (var item in model.Items)
			{
				// A child whose Type is None is dropped from the copy, together with its whole
				// subtree.
				if (item.Type != BackupSourceObjectType.None)
				{
					var treeViewItem = new TreeViewObjectViewModel(item) { Parent = this };
					Items.Add(treeViewItem);
				}
			}
		}		

		public event PropertyChangedEventHandler PropertyChanged;

		public string DisplayType { get => m_DisplayType;
            set
			{
				if (String.Equals(m_DisplayType, value, StringComparison.Ordinal))
				{
					return;
				}

				m_DisplayType = value;
				OnPropertyChanged("DisplayType");
			}
		}

		public bool LoadedItems { get => m_LoadedItems;
            set
			{
				if (m_LoadedItems == value)
				{
					return;
				}

				m_LoadedItems = value;
				OnPropertyChanged("LoadedItems");
			}
		}

		public ObservableCollection<TreeViewObjectViewModel> Items { get => m_Items;
            set
			{
				if (m_Items == value)
				{
					return;
				}

				m_Items = value;
				OnPropertyChanged("Items");
			}
		}

		public DateTime Modified { get => m_Modified;
            set
			{
				// DateTime.Equals compares ticks only, so a value that differs only in Kind counts
				// as unchanged.
				if (DateTime.Equals(m_Modified, value))
				{
					return;
				}

				m_Modified = value;
				OnPropertyChanged("Modified");
			}
		}

		public string Name { get => m_Name;
            set
			{
				if (String.Equals(m_Name, value, StringComparison.Ordinal))
				{
					return;
				}

				m_Name = value;
				// TreePath is built from Name, so bindings to it are told to refresh as well.
				OnPropertyChanged("TreePath");
				OnPropertyChanged("Name");
			}
		}

		public string Path { get => m_Path;
            set
			{
				if (String.Equals(m_Path, value, StringComparison.Ordinal))
				{
					return;
				}

				m_Path = value;
				OnPropertyChanged("Path");
			}
		}

		public Int64 SizeInBytes { get => m_SizeInBytes;
            set
			{
				if (m_SizeInBytes == value)
				{
					return;
				}

				m_SizeInBytes = value;
				OnPropertyChanged("SizeInBytes");
			}
		}

		public BackupSourceObjectType Type { get => m_Type;
            set
			{
				if (m_Type == value)
				{
					return;
				}

				m_Type = value;
				OnPropertyChanged("Type");
			}
		}

		public TreeViewObjectViewModel Parent { get => m_Parent;
            set
			{
				if (m_Parent == value)
				{
					return;
				}

				m_Parent = value;
				// Moving a node under another parent changes its TreePath prefix.
				OnPropertyChanged("TreePath");
				OnPropertyChanged("Parent");
			}
		}
        
		public bool IsExpanded
		{
			get
			{
				return isExpanded;
			}
			set
			{
				if (isExpanded != value)
				{
					isExpanded = value;
					OnPropertyChanged("IsExpanded");
					PropertyChanged.Raise(() => IsExpanded);
				}
			}
		}

		public CheckedStates CheckedState
		{
			get
			{
				return checkedState;
			}
			set
			{
				if (checkedState != value)
				{
					checkedState = value;
					OnPropertyChanged("CheckedState");
					PropertyChanged.Raise(() => CheckedState);
				}
			}
		}

		public string TreePath
		{
			get
			{
				// Concatenating a null string yields nothing, so a root with Name "C:" gives "|C:"
				// and its child "Data" gives "|C:|Data".
				string parentPath = null;

				if (Parent != null)
				{
					parentPath = Parent.TreePath;
				}

				return parentPath + DELIMITER + Name;
			}
		}

		public bool ShowCheckBoxes { get => m_ShowCheckBoxes;
            set
			{
				if (m_ShowCheckBoxes == value)
				{
					return;
				}

				m_ShowCheckBoxes = value;
				OnPropertyChanged("ShowCheckBoxes");
			}
		}

		public TreeViewObjectViewModel FindChild(string path)
		{
			// Paths are compared ordinally, and a node whose Path is null matches a null argument.
			if (this.Path == path)
				return this;

			// The search is pre-order: the first match wins and null comes back when no node in
			// the subtree matches.
			foreach (var item in this.Items)
			{
				TreeViewObjectViewModel foundInChild = item.FindChild(path);
				if (foundInChild != null)
					return foundInChild;
			}

			return null;
		}

		public virtual void OnPropertyChanged(string propertyName)
		{
			// Copying the delegate first keeps a handler that unsubscribes between the null check
			// and the call from causing a null invocation.
			var handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
