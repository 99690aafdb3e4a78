namespace ManagementServer.ManagementService {
    using System.Runtime.Serialization;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.CodeDom.Compiler;

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [KnownTypeAttribute(typeof(RunAsCurrentUser))]
    [KnownTypeAttribute(typeof(RunAsSpecifiedUser))]
    [DataContractAttribute(Name="RunAsUser", Namespace="http://alsanix/managementserver")]
    public class RunAsUser : INotifyPropertyChanged {

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
