/*
 * A dialog that lets the user pick one group from a combo box, leaving out the groups whose ids
 * were passed to the constructor. When the window loads, it requests all groups with
 * GroupAccessType.GroupAccess from the management service. It then filters and maps them to
 * GroupViewModel objects and fills the combo box while a busy indicator shows. OK closes the
 * window with DialogResult true only when a group is selected; Cancel closes it with false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ManagementServer.Client.Common;
using ManagementServer.Client.Common.Helpers.Extensions;
using ManagementServer.Helpers;
using ManagementServer.ManagementService;
using ManagementServer.ViewModel.AgentsAndGroups;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;

namespace ManagementServer.Views
{
    public partial class SelectGroup : RadWindow
    {
        /// <summary>
        /// Ids of groups that must not be offered, compared against each Group1.GroupId. The list
        /// is kept by reference, so it is read when the service reply arrives, not when the window
        /// is built.
        /// </summary>
        private readonly List<long> groupsToExclude;
        private readonly IManagementServiceClientFactory managementServiceClientFactory;

        public SelectGroup(List<long> groupsToExclude)
        {
            InitializeComponent();

            managementServiceClientFactory = new ManagementServiceClientFactory();

            Loaded += OnSelectGroupLoaded;

            this.groupsToExclude = groupsToExclude;
        }

        private void OnSelectGroupLoaded(object sender, RoutedEventArgs e)
        {
            busyIndicator.IsBusy = true;
            IManagementServiceClient managementServiceClient = managementServiceClientFactory.Create();

            EventHandler<GetAllGroupsCompletedEventArgs> getAllGroupsCompleted = null;
            // Declared as null first so the lambda can detach itself from the client once the
            // reply arrives; errors clear the busy indicator and leave the combo box empty.
            getAllGroupsCompleted = (s1, e1) =>
                {
                    managementServiceClient.GetAllGroupsCompleted -= getAllGroupsCompleted;
                    if (e1.Error != null)
                    {
                        busyIndicator.IsBusy = false;

                        WcfExceptions.HandleWcfException(e1.Error);
                        return;
                    }
                    IEnumerable<Group1> groups = e1.Result;

                    // Example: if groups 1, 2 and 3 come back and groupsToExclude holds 2, only
                    // groups 1 and 3 are mapped to GroupViewModel objects.
                    var resultGroups =
                        AutoMapper.Mapper.Map<IEnumerable<Group1>, RadObservableCollection<GroupViewModel>>(groups.
                                                                                                                 Where(
                                                                                                                     g =>
                                                                                                                     !
                                                                                                                     groupsToExclude.
                                                                                                                          Contains(
                                                                                                                              g
                                                                                                                                  .
                                                                                                                                  GroupId)));

                    // The result of GetGroupsAsDictionary is bound so that each item shows its
                    // Name and supplies its Id as the selected value.
                    cbGroups.ItemsSource = AgentsAndGroupsHierarchy.GetGroupsAsDictionary(resultGroups);
                    cbGroups.DisplayMemberPath = "Name";
                    cbGroups.SelectedValuePath = "Id";

                    busyIndicator.IsBusy = false;
                };
            managementServiceClient.GetAllGroupsCompleted += getAllGroupsCompleted;
            managementServiceClient.GetAllGroupsAsync(GroupAccessType.GroupAccess);
        }

        private void OnOkButtonClick(object sender, RoutedEventArgs e)
        {
            cbGroups.ClearValidationError();
            // A SelectedIndex of -1 means nothing is chosen; the window then stays open with a
            // validation message on the combo box.
            if (cbGroups.SelectedIndex == -1)
            {
                cbGroups.SetValidation("Group is required");
                cbGroups.RaiseValidationError();
                cbGroups.Focus();
                return;
            }

            DialogResult = true;
            Close();
        }

        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
