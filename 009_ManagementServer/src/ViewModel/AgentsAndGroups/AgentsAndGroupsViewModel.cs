/*
 * Keeps a tree of agents and groups from the management service in sync for binding, and lets the
 * user add, edit, delete, refresh, expand and collapse its entries. LoadData requests all agents
 * and all groups at once, waits for both replies with ForkJoin on the dispatcher, maps them into
 * flat view model lists and attaches delete and parent-change handlers to each item.
 * RebuildAgentsAndGroupsTree then turns those flat lists into the nested Children tree, keeping
 * each group's expanded state and the single selected item. The Loaded command starts an optional
 * refresh timer that calls LoadData again, and the Unloaded command stops it. Each load stops the
 * timer first and restarts it only when auto refresh is enabled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Command;
using ManagementServer.Client.Common;
using ManagementServer.Client.Common.Helpers;
using ManagementServer.Helpers;
using ManagementServer.ManagementService;
using ManagementServer.Views;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;

namespace ManagementServer.ViewModel.AgentsAndGroups
{
  public class AgentsAndGroupsViewModel : INotifyPropertyChanged
  {
    #region Fields (2) 

    /// <summary>
    /// Runs only when auto refresh is enabled, and is stopped during every load so a tick cannot
    /// start a second load while one is still running.
    /// </summary>
    private readonly DispatcherTimer refreshTimer = new DispatcherTimer();

    // Data pulled from service
    private RadObservableCollection<AgentViewModel> allAgents;
    /// <summary>
    /// Flat lists replaced on every load; the tree in Children is always rebuilt from these two
    /// lists, so deleted items must be removed from both.
    /// </summary>
    private RadObservableCollection<GroupViewModel> groups;

    bool isBusy;
    /// <summary>
    /// Root level of the tree. The same instance is refilled by RebuildAgentsAndGroupsTree rather
    /// than replaced, so bindings to it stay attached.
    /// </summary>
    RadObservableCollection<IAgentGroupViewModel> children;

    #endregion Fields 

    #region Constructors (2) 

    public AgentsAndGroupsViewModel()
      : this(new ManagementServiceClientFactory())
    {
    }

    public AgentsAndGroupsViewModel(IManagementServiceClientFactory managementServiceClientFactory)
    {
      Children = new RadObservableCollection<IAgentGroupViewModel>();

      // Kept as a single delegate so the same instance can be added to the timer's Tick in
      // LoadedCommand and removed again in UnloadedCommand.
      RefreshTimerEvent = (s, e) => this.LoadData();

      this.ManagementServiceClientFactory = managementServiceClientFactory;
    }
    #endregion Constructors 

    #region Properties (7) 

    public bool IsBusy
    {
      get { return isBusy; }
      set
      {
        if (isBusy == value)
          return;

        isBusy = value;
        OnPropertyChanged("IsBusy");
      }
    }

    public RadObservableCollection<IAgentGroupViewModel> Children
    {
      get { return this.children; }
      set
      {
        if (this.children == value)
          return;

        this.children = value;
        // Besides Children itself, change notifications are raised for the command properties so
        // that bindings read them again.
        this.OnPropertyChanged("LoadedCommand");
        this.OnPropertyChanged("RefreshCommand");
        this.OnPropertyChanged("ExpandAllGroupsCommand");
        this.OnPropertyChanged("CollapseAllGroupsCommand");

        this.OnPropertyChanged("Children");
      }
    }
    IAgentGroupViewModel selectedItem;

    public IAgentGroupViewModel SelectedItem
    {
      get { return selectedItem; }
      set
      {
        if (selectedItem == value)
          return;

        selectedItem = value;
        OnPropertyChanged("SelectedItem");
      }
    }
    
    IDialogService dialogService;

    public IDialogService DialogService
    {
      get { return dialogService; }
      set
      {
        if (dialogService == value)
          return;

        dialogService = value;
        this.OnPropertyChanged("LoadedCommand");
        this.OnPropertyChanged("RefreshCommand");
        this.OnPropertyChanged("DialogService");
      }
    }

    public ICommand LoadedCommand
    {
      get
      {
        if (this.loadedCommand == null)
        {
          this.loadedCommand = new RelayCommand(() =>
          {
            this.LoadData();

            // Interval comes from settings in minutes; with a value of 5, each Tick after 5
            // minutes calls LoadData, which stops and then restarts the timer.
            if (ApplicationService.ApplicationSettings.EnableAutoRefresh)
            {
              this.refreshTimer.Interval = TimeSpan.FromMinutes(ApplicationService.ApplicationSettings.AutoRefreshIntervalMinutes);
              this.refreshTimer.Tick += RefreshTimerEvent;
              this.refreshTimer.Start();
            }
          },
          () => true);
        }

        return this.loadedCommand;
      }
    }

    public ICommand UnloadedCommand
    {
      get
      {
        if (this.unloadedCommand == null)
        {
          this.unloadedCommand = new RelayCommand(() =>
          {
            // Stopping and detaching the handler keeps the view model from reloading after its
            // view is gone.
            this.refreshTimer.Stop();
            this.refreshTimer.Tick -= RefreshTimerEvent;
          },
          () => true);
        }

        return this.unloadedCommand;
      }
    }

    public ICommand AddGroupCommand
    {
      get
      {
        if (this.addGroupCommand == null)
        {
          // Can run only when the current user's permissions contain "EditGroups"; the new group
          // is added locally only after the dialog closes with a true result.
          this.addGroupCommand = new RelayCommand(() =>
          {
            var window = new GroupDetails();
            window.Closed += (s, e) =>
            {
              // DialogResult is nullable; both null and false leave the tree unchanged.
              if (e.DialogResult.HasValue && e.DialogResult.Value)
              {
                var newGroup = window.ViewModel;

                newGroup.DialogService = this.DialogService;
                newGroup.OnParentGroupChanged += AgentGroupViewOnParentGroupChanged;

                // Declared as null first so the lambda can refer to itself and unsubscribe after
                // the first deletion.
                EventHandler groupDeleted = null;
                groupDeleted = (s1, e1) =>
                  {
                    newGroup.OnDeleted -= groupDeleted;

                    this.RemoveItem((AgentGroupViewModel)s1);
                    this.groups.Remove((GroupViewModel)s1);

                    // Clears the busy flag that DeleteCommand set before it forwarded the delete
                    // to the item.
                    IsBusy = false;
                  };
                newGroup.OnDeleted += groupDeleted;

                this.groups.Add(newGroup);

                // If parent exists
                var parent = this.FindParent<AgentGroupViewModel>(newGroup.ParentGroupId, this.Children);
                // With no ParentGroupId, or no matching group found in the tree, the new group
                // goes at the root.
                if (parent == null)
                  this.Children.Add(newGroup);
                else
                  parent.Children.Add(newGroup);
              }
            };
            window.ShowDialog();
          },
          () => ManagementServer.Client.Common.Helpers.AuthenticationService.User.Permissions.Contains("EditGroups"));
        }

        return this.addGroupCommand;
      }
    }

    public ICommand EditCommand
    {
      get
      {
        if (this.editCommand == null)
        {
          this.editCommand = new RelayCommand<AgentGroupViewModel>(viewModel =>
          {
            if (viewModel == null)
              return;

            // The call is forwarded to the item's own command with a null parameter; CanExecute
            // asks the same item, so a null item is never executable.
            viewModel.EditCommand.Execute(null);
          },
          viewModel => viewModel == null ? false : viewModel.EditCommand.CanExecute(null));
        }

        return this.editCommand;
      }
    }

    public ICommand DeleteCommand
    {
      get
      {
        if (this.deleteCommand == null)
        {
          this.deleteCommand = new RelayCommand<AgentGroupViewModel>(viewModel =>
          {
            if (viewModel == null)
              return;

            // Set before the delete starts; the item's OnDeleted handler, attached in LoadData or
            // AddGroupCommand, sets it back to false.
            IsBusy = true;

            viewModel.DeleteCommand.Execute(null);
          },
          viewModel => (viewModel == null) ? false : viewModel.DeleteCommand.CanExecute(null));
        }

        return this.deleteCommand;
      }
    }

    public ICommand RefreshCommand
    {
      get
      {
        if (this.refreshCommand == null)
        {
          this.refreshCommand = new RelayCommand(() =>
          {
            this.LoadData();
          },
          () => true);
        }

        return this.refreshCommand;
      }
    }

    public ICommand ExpandAllGroupsCommand
    {
      get
      {
        if (this.expandAllGroupsCommand == null)
        {
          this.expandAllGroupsCommand = new RelayCommand(() =>
          {
            SetGroupsIsExpanded(true, this.Children);
          },
          () => true);
        }

        return this.expandAllGroupsCommand;
      }
    }

    /// <summary>
    /// Walks the whole tree recursively, changing only groups; agents are skipped and their
    /// children are never visited.
    /// </summary>
    private void SetGroupsIsExpanded(bool isExpanded, RadObservableCollection<IAgentGroupViewModel> agentsAndGroups)
    {
      foreach (var item in agentsAndGroups)
      {
        if (item.IsAgent)
          continue;

        item.IsExpanded = isExpanded;

        if (item.Children.Count() > 0)
          SetGroupsIsExpanded(isExpanded, item.Children);
      }
    }

    public ICommand CollapseAllGroupsCommand
    {
      get
      {
        if (this.collapseAllGroupsCommand == null)
        {
          this.collapseAllGroupsCommand = new RelayCommand(() =>
          {
            SetGroupsIsExpanded(false, this.Children);
          },
          () => true);
        }

        return this.collapseAllGroupsCommand;
      }
    }

    /// <summary>
    /// Private event used only as a holder for the refresh delegate built in the constructor.
    /// </summary>
    private event System.EventHandler RefreshTimerEvent;

    /// <summary>
    /// Created on first access. FindPreviouslySelectedItem calls Single on it, so the rebuild logic
    /// expects at most one selected item.
    /// </summary>
    public ObservableCollection<IAgentGroupViewModel> SelectedItems
    {
      get
      {
        if (this.selectedItems == null)
          this.selectedItems = new ObservableCollection<IAgentGroupViewModel>();

        return this.selectedItems;
      }
    }

    #endregion Properties 

    #region Events (2) 

    /// <summary>
    /// Occurs when one or more properties change.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    #endregion Events 

    #region Methods (6) 

    // Private Methods (5)

    IManagementServiceClientFactory managementServiceClientFactory;

    /// <summary>
    /// Supplies the client used by LoadData; each load creates a new client from it.
    /// </summary>
    private IManagementServiceClientFactory ManagementServiceClientFactory
    {
      get { return managementServiceClientFactory; }
      set
      {
        if (managementServiceClientFactory == value)
          return;

        managementServiceClientFactory = value;
        this.OnPropertyChanged("LoadedCommand");
        this.OnPropertyChanged("RefreshCommand");
        this.OnPropertyChanged("ManagementServiceClientFactory");
      }
    }

    private RelayCommand loadedCommand;
    private RelayCommand unloadedCommand;
    private RelayCommand addGroupCommand;
    private RelayCommand<AgentGroupViewModel> editCommand;
    private RelayCommand<AgentGroupViewModel> deleteCommand;
    private RelayCommand refreshCommand;
    private RelayCommand expandAllGroupsCommand;
    private RelayCommand collapseAllGroupsCommand;
    private ObservableCollection<IAgentGroupViewModel> selectedItems;

    /// <summary>
    /// Starts the service calls and returns at once; the tree is updated later, on the dispatcher,
    /// when both replies have arrived.
    /// </summary>
    private void LoadData()
    {
      this.IsBusy = true;

      this.refreshTimer.Stop();

      var client = ManagementServiceClientFactory.Create();
      // Take(1) turns each completion event into a sequence that ends after one reply, which
      // ForkJoin needs before it can emit.
      var getAllAgents = Observable.FromEvent<GetAllAgentsCompletedEventArgs>(
        h => client.GetAllAgentsCompleted += h,
        h => client.GetAllAgentsCompleted -= h).Take(1).ObserveOnDispatcher();
      var getAllGroups = Observable.FromEvent<GetAllGroupsCompletedEventArgs>(
        h => client.GetAllGroupsCompleted += h,
        h => client.GetAllGroupsCompleted -= h).Take(1).ObserveOnDispatcher();

      // ForkJoin waits until both the agents and the groups replies have arrived and emits them as
      // one tuple; ObserveOnDispatcher runs the handler on the UI thread, where the collections
      // are bound.
      var subscriber = getAllAgents.ForkJoin(getAllGroups, (a, b) => Tuple.Create(a.EventArgs, b.EventArgs)).ObserveOnDispatcher().Subscribe(response =>
      {
        // Service call error check
        if (WcfExceptions.HandleErrors(response.Item1.Error, response.Item2.Error))
        {
            // When WcfExceptions.HandleErrors returns true for either error, the old lists and
            // tree are left as they were and only the busy flag and timer are restored.
            IsBusy = false;

            if (ApplicationService.ApplicationSettings.EnableAutoRefresh)
            {
              this.refreshTimer.Start();
            }
            return;
        }

        // AutoMapper builds new view model collections here, so handlers attached in earlier loads
        // stay on the old objects and not on these.
        this.allAgents = AutoMapper.Mapper.Map<IEnumerable<Agent>, RadObservableCollection<AgentViewModel>>(response.Item1.Result);
        this.groups = AutoMapper.Mapper.Map<IEnumerable<Group1>, RadObservableCollection<GroupViewModel>>(response.Item2.Result);

            foreach (var agent in this.allAgents)
            {
                agent.DialogService = this.DialogService;

                EventHandler agentDeleted = null;
                // Removes the item from the tree first, then from the flat list, so a later
                // rebuild does not bring it back.
                agentDeleted = (s, e) =>
                  {
                    agent.OnDeleted -= agentDeleted;

                    this.RemoveItem((AgentGroupViewModel)s);
                    this.allAgents.Remove(s as AgentViewModel);

                    IsBusy = false;
                  };
                agent.OnDeleted += agentDeleted;

                // Agents report moves through OnGroupChanged and groups through
                // OnParentGroupChanged; both lead to the same handler, which rebuilds the tree.
                agent.OnGroupChanged += AgentGroupViewOnParentGroupChanged;
            }

            foreach (var group in this.groups)
            {
                group.DialogService = this.DialogService;

                EventHandler groupDeleted = null;
                groupDeleted = (s, e) =>
                  {
                    group.OnDeleted -= groupDeleted;

                    this.RemoveItem((AgentGroupViewModel)s);
                    this.groups.Remove(s as GroupViewModel);

                    IsBusy = false;
                  };
                group.OnDeleted += groupDeleted;

                group.OnParentGroupChanged += AgentGroupViewOnParentGroupChanged;
            }

          // Built only after every item has its handlers, so each node placed in the tree is
          // already wired.
          this.RebuildAgentsAndGroupsTree();

          IsBusy = false;

          if (ApplicationService.ApplicationSettings.EnableAutoRefresh)
          {
            this.refreshTimer.Start();
          }
      });

      // The calls start after the subscription so no completion event can arrive before it is
      // observed.
      client.GetAllAgentsAsync();
      client.GetConnectedAgentsAsync();
      client.GetAllGroupsAsync(GroupAccessType.NonEditableOnly);
    }

    /// <summary>
    /// Removes the item from under its old parent, using the old id from the event args, and then
    /// rebuilds the whole tree from the flat lists.
    /// </summary>
    private void AgentGroupViewOnParentGroupChanged(object sender, ParentGroupChangedEventArgs e)
    {
      this.RemoveFromParent((AgentGroupViewModel)sender, e.OldParentGroupId);
      this.RebuildAgentsAndGroupsTree();
    }

    private void RebuildAgentsAndGroupsTree()
    {
      // Builds a fresh tree; at this point Children still holds the old tree, which the next two
      // steps read.
      var results = new RadObservableCollection<IAgentGroupViewModel>(AgentsAndGroupsHierarchy.BuildAgentAndGroupsTree(this.groups, this.allAgents));

      // Need to save original "IsExpanded" state
      PersistIsExpanded(this.Children, results);

      // Looks up the previously selected item in the new tree by type and Id, because the old
      // object is not part of the new tree.
      var selection = this.FindPreviouslySelectedItem(results);

      // Children is cleared and refilled rather than replaced, so its instance stays the same.
      this.Children.Clear();
      this.Children.AddRange(results);

      if (selection != null)
      {
        this.SelectedItems.Clear();
        this.SelectedItems.Add(selection);
      }
    }

    /// <summary>
    /// Copies IsExpanded from the old tree to matching items in the new one. On the first load the
    /// old tree is empty, so new items keep their defaults.
    /// </summary>
    private void PersistIsExpanded(IEnumerable<IAgentGroupViewModel> existingItems, IEnumerable<IAgentGroupViewModel> newItems)
    {
      // If there are no items, there are no changes to make
      if (existingItems.Count() == 0)
        return;

      foreach (var item in newItems)
      {
        // Don't worry about IsExpanded on Agents
        if (item.IsAgent)
          break;

        var match = this.FindItem(item, existingItems);
        if (match != null)
        {
          item.IsExpanded = match.IsExpanded;
        }

        // The whole old tree is passed again, not a matching subtree, since FindItem searches
        // every level.
        PersistIsExpanded(existingItems, item.Children);
      }
    }

    private IAgentGroupViewModel FindItem(IAgentGroupViewModel itemToFind, IEnumerable<IAgentGroupViewModel> items)
    {
      // Items match on runtime type and Id together, so an agent and a group that share an Id are
      // never confused.
      var found = items.FirstOrDefault(x => x.GetType() == itemToFind.GetType() && x.Id == itemToFind.Id);
      if (found != null)
        return found;

      // Not at current level, so search in the children
      foreach (var item in items)
      {
        found = FindItem(itemToFind, item.Children);
        if (found != null)
          return found;
      }

      return null;
    }

    private void RemoveItem(IAgentGroupViewModel itemToRemove)
    {
      // An agent's parent is its GroupId and a group's parent is its ParentGroupId.
      var parentGroupId = (itemToRemove.IsAgent) ? itemToRemove.GroupId : ((itemToRemove as GroupViewModel).ParentGroupId);

      // If item is an AgentViewModel or a GroupViewModel with no parent, then it's down at the root level
      if (parentGroupId == null && itemToRemove is AgentGroupViewModel)
      {
        this.Children.Remove(itemToRemove as AgentGroupViewModel);
      }
      else
      {
        // If the parent cannot be found in the tree, removal falls back to the root level.
        var parentGroup = this.FindParent<AgentGroupViewModel>(parentGroupId, this.Children);

        if (parentGroup == null)
          this.Children.Remove(itemToRemove as AgentGroupViewModel);
        else
          parentGroup.Children.Remove(itemToRemove);
      }
    }

    private void RemoveFromParent(IAgentGroupViewModel itemToRemove, long? oldParentGroupId)
    {
      // Uses the parent id from before the change, because the item is still stored under its old
      // parent.
      var parentGroup = this.FindParent<AgentGroupViewModel>(oldParentGroupId, this.Children);
      if (parentGroup == null)
      {
        this.Children.Remove(itemToRemove as AgentGroupViewModel);
      }
      else
      {
        parentGroup.Children.Remove(itemToRemove);
      }
    }

    private IAgentGroupViewModel FindParent<TRootItem>(long? parentGroupId, IEnumerable<IAgentGroupViewModel> items) where TRootItem : IAgentGroupViewModel
    {
      // A null id means a root item, so there is no parent to find and null is returned.
      if (parentGroupId == null)
        return null;

      // Checks this level before going deeper; e.g. for id 7, a root item with GroupId 7 is
      // returned before any child is searched. SingleOrDefault throws if two items at one level
      // share that GroupId.
      var found = items.OfType<TRootItem>().SingleOrDefault(x => x.GroupId == parentGroupId);
      if (found != null)
        return found;

      // Not at current level, so search in the children
      foreach (var item in items.OfType<TRootItem>())
      {
        // Below the root only GroupViewModel children are examined, so agents are never returned
        // as parents.
        var parent = FindParent<GroupViewModel>(parentGroupId, item.Children);
        if (parent != null)
          return parent;
      }

      return null;
    }

    private IAgentGroupViewModel FindPreviouslySelectedItem(IEnumerable<IAgentGroupViewModel> items)
    {
      // If first load, nothing is selected
      if (this.SelectedItems.Count == 0)
        return null;

      // Single throws if more than one item is selected; the result is null when the item no
      // longer exists in the new tree.
      return FindItem(this.SelectedItems.Single(), items);
    }

    #endregion Methods 
    #region INotifyPropertyChanged Members

    public virtual void OnPropertyChanged(string propertyName)
    {
      // The handler is copied to a local first, so a subscriber leaving between the null check and
      // the call cannot cause a null call.
      var propertyChanged = PropertyChanged;
      if (propertyChanged != null)
        propertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion
  }
}
