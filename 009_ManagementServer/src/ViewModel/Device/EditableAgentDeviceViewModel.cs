/*
 * Adds editing, saving and connection testing to an agent device view model, on top of its base
 * class's validation and status members. Save and TestConnectionCommand both validate the fields
 * first. They then map this instance into an AgentDevice through the static Mapper and call the
 * management service asynchronously. Each reply is handled by a one-shot completion handler that
 * detaches itself. After an add or update succeeds, the server's device is mapped back into this
 * same instance. The class hides PropertyChanged with its own event, and it re-raises IsBusy and
 * IsDeleted changes from the base; IsDeleted and status changes also refresh the
 * permission-derived properties.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using SilverlightContrib.Behaviors.OverrideOutputNameAttribute;
using Telerik.Windows;
using Telerik.Windows.Controls;
using AutoMapper;
using ManagementServer.Assets.Resources;
using ManagementServer.Client.Common.Helpers;
using ManagementServer.ManagementService;
using ManagementServer.ViewModel.AgentsAndGroups;
using ManagementServer.Common.Extensions;
using ManagementServer.Common;
using ManagementServer.Helpers;

namespace ManagementServer.ViewModel.Device
{
    /// <summary>
    /// Subclasses pass themselves as T1, as AgentNetworkDeviceViewModel does.
    /// </summary>
    public class EditableAgentDeviceViewModel<T1> : AgentDeviceViewModel<T1>, INotifyPropertyChanged
        where T1 : BindingModelBase<T1>
    {
        public EditableAgentDeviceViewModel(string deviceType, AgentViewModel agentViewModel)
            : base(deviceType, agentViewModel)
        {
            // Placeholder for sub-classes to handle generic property changed events
            PropertyChanged = (s, e) => {};

            AddAllAttributeValidators();
            // Lets this class react to changes raised only by the base, such as IsBusy and
            // DeviceStatusUpdated, which would otherwise never reach the event declared below.
            base.PropertyChanged += OnAgentDeviceViewModelPropertyChanged;
        }

        #region Public Properties
        /// <summary>
        /// The class lists INotifyPropertyChanged again, so interface-based listeners such as data
        /// bindings attach to this event instead of the inherited one.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        private AgentDevice _Model;
        public AgentDevice Model
        {
            get { return _Model; }
            set
            {
                if (_Model == value) return;
                _Model = value;
                OnPropertyChanged("Model");
            }
        }

        public bool CanView
        {
            get { return !IsDeleted; }
        }

        public bool CanEdit
        {
            // Editing needs the EditAgents permission and a device that isn't deleted. An unsaved
            // device (no AgentDeviceId) stays editable even when the agent's device settings are
            // read-only.
            get { return AuthenticationService.User.Permissions.Contains("EditAgents") && (!AgentDeviceId.HasValue || !Agent.Model.DeviceSettingsAreReadOnly) && !IsDeleted; }
        }

        public bool CanEditDeviceName
        {
            // Only unsaved devices, or devices whose add is still pending, can be renamed; a saved
            // device with status Failure cannot.
            get { return !AgentDeviceId.HasValue || DeviceStatusType == DeviceStatusType.AddDevicePending; }
        }

        public bool CanDelete
        {
            // Unlike CanEdit, read-only device settings block deletion even for unsaved devices.
            get { return AuthenticationService.User.Permissions.Contains("EditAgents") && !Agent.Model.DeviceSettingsAreReadOnly && !IsDeleted; }
        }

        public String ViewEditButtonContent
        {
            get
            {
                if (!CanEdit) return "View";
                return "Edit";
            }
        }
        #endregion

        #region ICommands
        private RelayCommand testConnectionCommand;
        public ICommand TestConnectionCommand
        {
            get
            {
                // The command is created once and cached, and it can run only while
                // Agent.Connected is true; validation errors stop the test before any service
                // call.
                return testConnectionCommand ?? (testConnectionCommand = new RelayCommand(() =>
                {
                    ValidateAll();

                    if (HasErrors) return;

                    IsBusy = true;
                    // Rebuilds Model from the current fields, so the service tests the values as
                    // edited rather than the last saved ones.
                    UpdateModel();

                    var serviceClient = Agent.ManagementServiceClientFactory.Create();

                    // Declared as null first so the lambda can refer to itself when it
                    // unsubscribes.
                    EventHandler<CheckDeviceCredentialCompletedEventArgs> checkDeviceCredentialCompleted = null;
                    checkDeviceCredentialCompleted = (s, e) =>
                    {
                        serviceClient.CheckDeviceCredentialCompleted -= checkDeviceCredentialCompleted;

                        if (e.Error != null)
                        {
                            DialogService.ShowWcfError(e.Error);
                            // IsBusy is cleared on both the error and the success path.
                            IsBusy = false;
                            return;
                        }

                        var result = e.Result;
                        // A reply with IsValid false is not a transport error: its message is
                        // shown as a warning, while call failures go to ShowWcfError above.
                        if (result.IsValid)
                            DialogService.ShowMessageBox(result.Message, "Test Connection");
                        else
                            DialogService.ShowWarning(result.Message, "Test Connection");

                        IsBusy = false;
                    };

                    serviceClient.CheckDeviceCredentialCompleted += checkDeviceCredentialCompleted;
                    // The handler is attached before the call starts, so the completion event
                    // cannot be missed.
                    serviceClient.CheckDeviceCredentialAsync(Agent.Model.AgentGuid, Model);
                }, () => Agent.Connected));
            }
        }

        private RelayCommand<RadRoutedEventArgs> validateEventCommand;
        public ICommand ValidateEventCommand
        {
            get
            {
                return validateEventCommand ?? (validateEventCommand = new RelayCommand<RadRoutedEventArgs>(e =>
                {
                    ValidateAll();
                    // Handled is set only when there are errors, so the routed event carries on
                    // for valid input and is stopped otherwise.
                    e.Handled = HasErrors;
                },
                e => true));

            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Maps from view model to model for saving changes
        /// </summary>
        public void UpdateModel()
        {
            // Uses the maps from AgentDeviceViewModelHelper.RegisterMappings, with GetType()
            // making the runtime subclass the source type; assigning Model raises its change
            // notification.
            Model = Mapper.Map(this, GetType(), typeof(AgentDevice)) as AgentDevice;
        }

        /// <summary>
        /// Adds the device when AgentDeviceId has no value and updates it otherwise. Both paths
        /// validate first, and their results arrive only in the asynchronous handlers.
        /// </summary>
        public void Save()
        {
            ValidateAll();

            if (HasErrors) return;

            IsBusy = true;
            UpdateModel();

            var serviceClient = Agent.ManagementServiceClientFactory.Create();
            if (!AgentDeviceId.HasValue)
            {
                EventHandler<AddAgentDeviceCompletedEventArgs> addAgentDeviceCompleted = null;
                addAgentDeviceCompleted = (s, e) =>
                {
                    serviceClient.AddAgentDeviceCompleted -= addAgentDeviceCompleted;

                    if (e.Error != null)
                    {
                        DialogService.ShowWcfError(e.Error);
                        IsBusy = false;
                        return;
                    }

                    // Mapping the server's result back into this instance refreshes fields such as
                    // DeviceStatusType, which is checked just below.
                    AgentDeviceViewModelHelper.MapDevice(Agent, e.Result, this);

                    // Only the add path appends to the agent's device list, and only after the
                    // server replied without error.
                    Agent.Devices.Add(this);

                    // A Failure status doesn't stop the Close below; its text is shown only as a
                    // warning.
                    if (DeviceStatusType == DeviceStatusType.Failure)
                        DialogService.ShowWarning(DeviceStatus, "Device Status");

                    IsBusy = false;
                    Close();
                };

                serviceClient.AddAgentDeviceCompleted += addAgentDeviceCompleted;
                serviceClient.AddAgentDeviceAsync(Agent.Model.AgentGuid, Model);
            }
            else
            {
                EventHandler<UpdateAgentDeviceCompletedEventArgs> updateAgentDeviceCompleted = null;
                updateAgentDeviceCompleted = (s, e) =>
                    {
                        serviceClient.UpdateAgentDeviceCompleted -= updateAgentDeviceCompleted;

                        if (e.Error != null)
                        {
                            DialogService.ShowWcfError(e.Error);
                            IsBusy = false;
                            return;
                        }

                        AgentDeviceViewModelHelper.MapDevice(Agent, e.Result, this);

                        if (DeviceStatusType == DeviceStatusType.Failure)
                            DialogService.ShowWarning(DeviceStatus, "Device Status");

                        IsBusy = false;
                        Close();
                    };

                serviceClient.UpdateAgentDeviceCompleted += updateAgentDeviceCompleted;
                serviceClient.UpdateAgentDeviceAsync(Agent.Model.AgentGuid, Model);
            }
        }

        /// <summary>
        /// IsDeleted is cleared before Save, so the model it sends is built from the undeleted
        /// state. Save returns without waiting for the reply, so the notifications below fire
        /// before the server answers.
        /// </summary>
        public override void Undelete()
        {
            IsDeleted = false;

            Save();

            OnPropertyChanged(() => IsDeleted, () => CanDelete, () => CanView, () => CanEdit);
            UndeleteRelayCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Default path for subclass setters: notifies through the base class as well as this
        /// class's own event.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName, true);
        }

        /// <summary>
        /// callBaseOnPropertyChanged is false when the base class raised the change itself. Passing
        /// it back to the base would raise the base event again and loop through
        /// OnAgentDeviceViewModelPropertyChanged.
        /// </summary>
        protected void OnPropertyChanged(string propertyName, bool callBaseOnPropertyChanged)
        {
            if (callBaseOnPropertyChanged) base.OnPropertyChanged(propertyName);

            // CanDelete, CanView and CanEdit all depend on IsDeleted, so they are refreshed, and
            // the undelete command re-checks whether it can run.
            if (propertyName == ExpressionHelper.GetPropertyName(() => IsDeleted))
            {
                OnPropertyChanged(() => CanDelete, () => CanView, () => CanEdit);
                if (UndeleteRelayCommand != null) UndeleteRelayCommand.RaiseCanExecuteChanged();
            }

            // The constructor's empty handler keeps this event non-null, so it is invoked
            // directly.
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// A DeviceStatusUpdated change refreshes only CanEdit. IsBusy and IsDeleted are re-raised
        /// on this class's own event with the base call off, because the base has already raised
        /// them.
        /// </summary>
        void OnAgentDeviceViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Propagate some of the base class's property changed events
            if (e.PropertyName == ExpressionHelper.GetPropertyName(() => DeviceStatusUpdated))
                OnPropertyChanged(() => CanEdit);
            else if (e.PropertyName == ExpressionHelper.GetPropertyName(() => IsBusy) || e.PropertyName == ExpressionHelper.GetPropertyName(() => IsDeleted))
                OnPropertyChanged(e.PropertyName, false);
        }

        /// <summary>
        /// Turns each lambda, such as () =&gt; CanEdit, into its property name and raises it
        /// through the full path, including the base class.
        /// </summary>
        private void OnPropertyChanged(params Expression<Func<object>>[] propertyExpressions)
        {
            foreach (var propertyExpression in propertyExpressions)
                OnPropertyChanged(ExpressionHelper.GetPropertyName(propertyExpression));
        }
    }
}
