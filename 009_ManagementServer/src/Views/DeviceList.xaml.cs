/*
 * Shows an agent's devices and lets the user view, edit or delete them. The shared state is the
 * AgentViewModel held in DataContext. A view click opens a dialog chosen by the device's concrete
 * view model and keeps a snapshot so the edit can be rolled back. A delete click asks for
 * confirmation, then calls the management service and updates the list when the reply arrives,
 * with IsBusy raised around the call.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Telerik.Windows.Controls;
using ManagementServer.ManagementService;
using ManagementServer.Client.Common;
using AutoMapper;
using System.Diagnostics.Contracts;
using ManagementServer.ViewModel.AgentsAndGroups;
using ManagementServer.Controls;
using ManagementServer.Helpers;
using ManagementServer.ViewModel.Device;

namespace ManagementServer.Views
{
    public partial class DeviceList : UserControl
    {
        /// <summary>
        /// Casts DataContext on each read, so DataContext must be an AgentViewModel before Loaded
        /// fires or any button is clicked.
        /// </summary>
        public AgentViewModel ViewModel
        {
            get
            {
                return (AgentViewModel)this.DataContext;
            }
        }

        public DeviceList()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(DeviceList_Loaded);
        }

        public void DeleteAsync(IAgentDeviceViewModel viewModel)
        {
            this.ViewModel.IsBusy = true;
            IManagementServiceClient client = new ManagementServiceClientFactory().Create();
            var agentDevice = Mapper.Map<IAgentDeviceViewModel, AgentDevice>(viewModel);
            // Declared as null first so the lambda can refer to itself and unsubscribe, which
            // stops the handler from running again for this client.
            EventHandler<DeleteAgentDeviceCompletedEventArgs> deleteAgentDeviceCompleted = null;
            deleteAgentDeviceCompleted = (s, e) =>
            {
                client.DeleteAgentDeviceCompleted -= deleteAgentDeviceCompleted;
                if (e.Error != null)
                {
                    Helpers.WcfExceptions.HandleWcfException(e.Error);
                    this.ViewModel.IsBusy = false;
                    return;
                }

                // A null result means the device is gone, so it leaves the list; otherwise the
                // returned device is copied onto the existing view model, which stays listed.
                if(e.Result == null)
                    this.ViewModel.Devices.Remove(viewModel);
                else
                    Mapper.Map<AgentDevice, IAgentDeviceViewModel>(e.Result, viewModel);

                this.ViewModel.IsBusy = false;
            };
            client.DeleteAgentDeviceCompleted += deleteAgentDeviceCompleted;
            client.DeleteAgentDeviceAsync(viewModel.Agent.Model.AgentGuid, agentDevice);
        }

        void DeviceList_Loaded(object sender, RoutedEventArgs e)
        {
            this.ViewModel.GetAgentDevices(refresh: false);
        }

        private void BtnView_Click(object sender, RoutedEventArgs e)
        {
            HyperlinkButton btn = sender as HyperlinkButton;
            IAgentDeviceViewModel device = (IAgentDeviceViewModel)btn.DataContext;
            // Only the two known device view models have dialogs; any other type throws
            // NotSupportedException.
            if(device is AgentXspDeviceViewModel)
            {
                ShowDeviceDialog<XspDevice>(device);
                return;
            }
            if(device is AgentNetworkDeviceViewModel)
            {
                ShowDeviceDialog<NetworkDevice>(device);
                return;
            }
            throw new NotSupportedException(String.Format("Device: {0}", device.GetType()));
        }

        private void ShowDeviceDialog<T>(IAgentDeviceViewModel deviceViewModel)
        {
            // BeginEdit runs before the dialog opens so the Caretaker holds the state to restore
            // if the dialog is cancelled.
            IEditableObject editableDevice = new Caretaker<IAgentDeviceViewModel>(deviceViewModel);
            editableDevice.BeginEdit();
            // T must derive from DialogServicedRadWindow and have a constructor that takes the
            // device view model.
            DialogServicedRadWindow deviceDialog = Activator.CreateInstance(typeof(T), new object[] { deviceViewModel }) as DialogServicedRadWindow;
            deviceDialog.Closed += (s, e) =>
            {
                if (deviceDialog.DialogResult.HasValue)
                {
                    if (deviceDialog.DialogResult.Value)
                    {
                        editableDevice.EndEdit();
                        return;
                    }
                }
                // Reached when DialogResult is false or unset, so the edits made in the dialog are
                // discarded.
                editableDevice.CancelEdit();
            };
            deviceDialog.ShowDialog();
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            RadWindow.Confirm("Are you sure?", (sender1,e1) =>
            {
                if (e1.DialogResult != true)
                    return;
                this.ViewModel.IsBusy = true;
                // Here sender is the clicked delete button captured from the outer handler, not
                // the confirmation window, whose sender is sender1.
                var btn = sender as HyperlinkButton;
                IAgentDeviceViewModel viewModel = (IAgentDeviceViewModel)btn.DataContext;
                DeleteAsync(viewModel);
            });
        }
    }
}
