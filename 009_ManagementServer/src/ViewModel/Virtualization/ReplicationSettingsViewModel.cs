/*
 * Holds replication options for binding: how many recovery snapshots to keep, and two
 * change-block-tracking flags. Each setter ignores unchanged values and otherwise raises
 * PropertyChanged with the property's name.
 */
using System.ComponentModel;

namespace ManagementServer.ViewModel.Virtualization
{
    public class ReplicationSettingsViewModel : INotifyPropertyChanged
    {
        private int recoverySnapshotsToKeep;
        private bool enableChangeBlockTracking;
        private bool changeBlockTrackingState;

        /// <summary>
        /// Starting with an empty handler means PropertyChanged is never null, so OnPropertyChanged
        /// can invoke it without a check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (s, e) => {};

        public ReplicationSettingsViewModel(bool isHyperV)
        {
            // For Hyper-V the flag is set to false, which is already the field's default. The
            // setter returns early and no notification is raised.
            if (isHyperV)
            {
                EnableChangeBlockTracking = false;
            }
        }

        public int RecoverySnapshotsToKeep
        {
            get
            {
                return recoverySnapshotsToKeep;
            }
            set
            {
                if (recoverySnapshotsToKeep == value)
                {
                    return;
                }
                recoverySnapshotsToKeep = value;
                OnPropertyChanged("RecoverySnapshotsToKeep");
            }
        }

        public bool EnableChangeBlockTracking
        {
            get
            {
                return enableChangeBlockTracking;
            }
            set
            {
                if (enableChangeBlockTracking == value)
                {
                    return;
                }
                enableChangeBlockTracking = value;
                OnPropertyChanged("EnableChangeBlockTracking");
            }
        }

        public bool ChangeBlockTrackingState
        {
            get
            {
                return changeBlockTrackingState;
            }
            set
            {
                if (changeBlockTrackingState == value)
                {
                    return;
                }
                changeBlockTrackingState = value;
                OnPropertyChanged("ChangeBlockTrackingState");
            }
        }

        /// <summary>
        /// Property names are passed as literal strings, so renaming a property requires changing
        /// its string too, or bindings stop updating.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
