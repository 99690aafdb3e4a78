namespace ManagementServer.ViewModel.AgentsAndGroups
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.Windows.Input;
    using ManagementServer.Helpers;
    using ManagementServer.ManagementService;
    using Telerik.Windows.Data;

    /// <summary>
	/// Defines a node in the admin dashboard tree
	/// </summary>
    [DataContract(IsReference = true)]
	public class AgentGroupViewModel : BindingModelBase<AgentGroupViewModel>, IAgentGroupViewModel
    {
		/// <summary>
		/// Backing field for the IsExpanded property
		/// </summary>
		private bool isExpanded;

        /// <summary>
        /// Backing field for the GroupViewModel property
        /// </summary>
        private GroupViewModel dependentGroupViewModel;

        /// <summary>
        /// Backing field for the EnabledImageSource property
        /// </summary>
        private string enabledImageSource;

        /// <summary>
        /// Backing field for the Children property
        /// </summary>
        private RadObservableCollection<IAgentGroupViewModel> children;

        /// <summary>
        /// Backing field for the DialogService property
        /// </summary>
        private IDialogService dialogService;

        /// <summary>
        /// Initializes a new instance of the AgentGroupViewModel class
        /// </summary>
        public AgentGroupViewModel()
        {
            // Nodes start expanded, with an empty child list, so bindings never see a null
            // collection.
            EnabledImageSource = "images/arrow_down_blue.png";
            Children = new RadObservableCollection<IAgentGroupViewModel>();
            this.IsExpanded = true;
        }

		public AgentGroupViewModel(GroupViewModel viewModel)
			: this()
		{
            // add an event handler to allow transferral of base-level object property changed events to be raised by this dependent object
            this.GroupViewModel = viewModel;
            // Every change raised by the wrapped group is raised again under the same name. This
            // keeps the forwarding properties below current in bound views. Only this constructor
            // subscribes, and nothing here ever unsubscribes.
            this.GroupViewModel.PropertyChanged += new PropertyChangedEventHandler(OnGroupViewModelPropertyChanged);
		}

        /// <summary>
        /// Most properties on this node read through this reference. With the parameterless
        /// constructor it stays null until set, and reading any of them before then throws.
        /// </summary>
        public GroupViewModel GroupViewModel
        {
            get
            {
                return this.dependentGroupViewModel;
            }
            set
            {
                // A new instance raises change for every property that depends on it, so bindings
                // refresh together. Any new forwarding property needs its name added to this list.
                if (this.dependentGroupViewModel != value)
                {
                    this.dependentGroupViewModel = value;
                    this.OnPropertyChanged("CanView");
                    this.OnPropertyChanged("CanEdit");
                    this.OnPropertyChanged("Name");
                    this.OnPropertyChanged("HierarchySpaceName");
                    this.OnPropertyChanged("Description");
                    this.OnPropertyChanged("Id");
                    this.OnPropertyChanged("ParentGroupId");
                    this.OnPropertyChanged("CanAccessParent");
                    this.OnPropertyChanged("GroupId");
                    this.OnPropertyChanged("LastNote");
                    this.OnPropertyChanged("BackupClientXspAccount");
                    this.OnPropertyChanged("Connected");
                    this.OnPropertyChanged("LastActivityDate");
                    this.OnPropertyChanged("LastBackupDate");
                    this.OnPropertyChanged("ConnectedImageSource");
                    this.OnPropertyChanged("ConnectionStatus");
                    this.OnPropertyChanged("LastBackupJobStatusImageSource");
                    this.OnPropertyChanged("LastBackupStatus");
                    this.OnPropertyChanged("ViewEditButtonContent");
                    this.OnPropertyChanged("ViewEditMenuItemContent");
                    this.OnPropertyChanged("ViewEditButtonAutomationId");
                    this.OnPropertyChanged("EditCommand");
                    this.OnPropertyChanged("DeleteCommand");
                    this.OnPropertyChanged("GroupViewModel");
                }
            }
        }

        /// <summary>
        /// Gets the URL to the image that denotes whether this group is Enabled or not
        /// </summary>
        public string EnabledImageSource
        {
            get
            {
                return this.enabledImageSource;
            }

            private set
            {
                // Ordinal comparison; setting the same path again raises no notification.
                if (!string.Equals(this.enabledImageSource, value))
                {
                    this.enabledImageSource = value;
                    this.OnPropertyChanged("EnabledImageSource");
                }
            }
        }

        /// <summary>
        /// Gets the collection of agents and groups that are a child of this group/agent 
        /// </summary>
        public RadObservableCollection<IAgentGroupViewModel> Children
        {
            get
            {
                return this.children;
            }

            set
            {
                // Compared by reference, so replacing the collection with another one that holds
                // the same items still notifies.
                if (this.children != value)
                {
                    this.children = value;
                    this.OnPropertyChanged("Children");
                }
            }
        }

        #region Properties to forward to group

		/// <summary>
		/// The properties in this region pass straight through to GroupViewModel. They are virtual
		/// so agent nodes can supply their own values.
		/// </summary>
		public virtual bool CanView
		{
			get
			{
				return this.GroupViewModel.CanView;
			}
		}
		
		public virtual bool CanEdit
		{
			get
			{
				return this.GroupViewModel.CanEdit;
			}
		}
		
		/// <summary>
		/// Held on this node rather than the wrapped group, so each tree node keeps its own expand
		/// state.
		/// </summary>
		public virtual bool IsExpanded
		{
			get
			{
				return isExpanded;
			}
			set
			{
				if (value != isExpanded)
				{
					isExpanded = value;
					OnPropertyChanged("IsExpanded");
				}
			}
		}
        
        /// <summary>
        /// Gets the administrator assigned name for the group
        /// </summary>
        public virtual string Name
        {
            get
            {
                return this.GroupViewModel.Name;
            }
        }

        /// <summary>
        /// Gets the hierarchy space name of the group
        /// </summary>
        public virtual string HierarchySpaceName
        {
			get
			{
				return this.GroupViewModel.HierarchySpaceName;
			}
        }

        /// <summary>
        /// Gets the description entered by the administrator when creating the group
        /// </summary>
        public virtual string Description
        {
            get
            {
                return this.GroupViewModel.Description;
            }
        }

        /// <summary>
        /// Gets the identifier of the group
        /// </summary>
        public virtual long Id
        {
            get
            {
                return this.GroupViewModel.Id;
            }
        }

        /// <summary>
        /// Gets the identifier of the parent group
        /// </summary>
        public virtual long? ParentGroupId
        {
            get
            {
                return this.GroupViewModel.ParentGroupId;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the user accessing the information can view the parent Group
        /// </summary>
        public virtual bool CanAccessParent
        {
            get
            {
                return this.GroupViewModel.CanAccessParent;
            }
        }

        /// <summary>
        /// Gets the identifier of the group
        /// </summary>
        public virtual long GroupId
        {
            get
            {
                return this.GroupViewModel.GroupId;
            }
        }

        /// <summary>
        /// Gets the notes entered by the administrator when creating the Group
        /// </summary>
        public virtual string LastNote
        {
            get
            {
                return this.GroupViewModel.LastNote;
            }
        }

        /// <summary>
        /// Gets the backup client account on the Xsp
        /// </summary>
        public virtual string BackupClientXspAccount
        {
            get 
            {
                return this.GroupViewModel.BackupClientXspAccount;
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not the agent is connected
        /// </summary>
        public virtual bool Connected
        {
            get
            {
                return this.GroupViewModel.Connected;
            }
        }

        /// <summary>
        /// Gets the LastActivityDate field
        /// </summary>
        public virtual DateTime? LastActivityDate
        {
            get
            {
                return this.GroupViewModel.LastActivityDate;
            }
        }

        /// <summary>
        /// Gets the last backup date field
        /// </summary>
        public virtual DateTime? LastBackupDate
        {
            get
            {
                return this.GroupViewModel.LastBackupDate;
            }
        }

        /// <summary>
        /// Gets the image source (URL) to the image that denotes whether the group is connected or not
        /// </summary>
        public virtual string ConnectedImageSource
        {
            get
            {
                return this.GroupViewModel.ConnectedImageSource;
            }
        }

        /// <summary>
        /// Gets a textual description of agent connection status
        /// </summary>
        public virtual string ConnectionStatus
        {
            get
            {
                return this.GroupViewModel.ConnectionStatus;
            }
        }

        /// <summary>
        /// Gets the image source (URL) to the image that denotes whether the last backup job for that group or agent succeeded or not
        /// </summary>
        public virtual string LastBackupJobStatusImageSource
        {
            get
            {
                return this.GroupViewModel.LastBackupJobStatusImageSource;
            }
        }

        /// <summary>
        /// Gets a status text for the status of the last backup
        /// </summary>
        public virtual string LastBackupStatus
        {
            get
            {
                return this.GroupViewModel.LastBackupStatus;
            }
        }

        /// <summary>
        /// Gets the text string for the Button used to view/edit the Group
        /// </summary>
        public virtual string ViewEditButtonContent
        {
            get
            {
                return this.GroupViewModel.ViewEditButtonContent;
            }
        }

        /// <summary>
        /// Gets the AutomationId for the Button used to view/edit the Group
        /// </summary>
        public virtual string ViewEditButtonAutomationId
        {
            get
            {
                return this.GroupViewModel.ViewEditButtonAutomationId;
            }
        }

        /// <summary>
        /// Gets a command that when invoked will allow editing of the Group
        /// </summary>
        public virtual ICommand EditCommand
        {
            get
            {
                return this.GroupViewModel.EditCommand;
            }
        }

        /// <summary>
        /// Gets a command that when invoked will invoke deletion of the Group
        /// </summary>
        public virtual ICommand DeleteCommand
        {
            get
            {
                return this.GroupViewModel.DeleteCommand;
            }
        }
		#endregion

        #region Properties that may be overriden by the dependent classes

        /// <summary>
        /// Gets the text of the View/Edit Context Menu Item, adding ellipses to the Button label
        /// </summary>
        public string ViewEditMenuItemContent
        {
            get
            {
                // Built from ViewEditButtonContent, so any override of that property also changes
                // this text. For example, "Edit" becomes "Edit...".
                return this.ViewEditButtonContent + "...";
            }
        }

		/// <summary>
		/// Gets the image source (URL) to the image that denotes the type of group or agent
		/// </summary>
		public string TypeImageSource
		{
			get
			{
				// These are relative paths, unlike the path in the constructor, so they resolve
				// against a different base.
				return IsAgent ? "../images/cube_blue.png" : "../images/cubes_blue.png";
			}
		}

        /// <summary>
        /// Gets a value indicating whether or not this agent group is an agent
        /// </summary>
        public bool IsAgent
        {
            get
            {
                // A type test on this node itself, not on the wrapped GroupViewModel.
                return this is AgentViewModel;
            }
        }

        /// <summary>
        /// Gets the agent (raw data) associated with this agent group
        /// </summary>
        public IAgentModel Agent
        {
            get
            {
                // Null for any node that is not an AgentViewModel.
                return this.AgentViewModel == null ? null : this.AgentViewModel.Model;
            }
        }

        /// <summary>
        /// Gets the agent view model associated with this agent group
        /// </summary>
        public AgentViewModel AgentViewModel
        {
            get
            {
                // Returns null rather than throwing when this node is not an agent.
                return this as AgentViewModel;
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not this agent group is a group
        /// </summary>
        public bool IsGroup
        {
            get
            {
                // True only when this node's own type derives from GroupViewModel. A plain
                // AgentGroupViewModel that wraps a group gives false.
                return this is GroupViewModel;
            }
        }

        /// <summary>
        /// Gets the group (raw data) associated with this agent group
        /// </summary>
        public Group1 Group
        {
            get
            {
                // This cast throws InvalidCastException unless this node is itself a
                // GroupViewModel, so check IsGroup first.
                return ((GroupViewModel)(object)this).Model;
            }
        }

        #endregion

        /// <summary>
        /// Gets a service to provide common dialog functionality
        /// </summary>
        public IDialogService DialogService
        {
            get
            {
                return this.dialogService;
            }

            set
            {
                if (this.dialogService != value)
                {
                    this.dialogService = value;
                    this.OnPropertyChanged("DialogService");
                }
            }
        }

        #region Common methods
           
        /// <summary>
        /// Convert single-line and multi-line comments to a single-line comment
        /// </summary>
        /// <param name="text">The text to convert</param>
        /// <returns>The converted text</returns>
        public string ConvertToSingleLine(string text)
        {
            // Null input gives null output, not an empty string.
            string value = null;
            if (text != null)
            {
                // Only carriage returns are replaced. For example, "a\r\nb" becomes "a \nb", so a
                // bare "\n" still breaks the line.
                value = text.Replace("\r", " ");
            }

            return value;
        }
        #endregion

        #region Event handlers and event declarations

        private void OnGroupViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-raised with the original property name, so the source and this node must use the
            // same names for bindings to update.
            this.OnPropertyChanged(e.PropertyName);
        }

        public delegate void ParentGroupChangedEventHandler(object sender, ParentGroupChangedEventArgs e);
        #endregion
    }
}
