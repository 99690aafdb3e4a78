/*
 * Works out which wizard features an agent's backup client supports from its version. The restore
 * wizard applies this when it is constructed.
 */
namespace ManagementServer.ViewModel
{
    using System;
    
    using ManagementServer.ViewModel.AgentsAndGroups;

    public class WizardViewModel
    {
        public bool IsAntiVirusSupported { get; set; }

        public void SetSupportedFeatures(Version backupClientVersionNumber)
        {
            // Compares versions component by component: 16.9 gives true, while 17.0 and any later
            // version give false.
            IsAntiVirusSupported = backupClientVersionNumber < new Version(17, 0);
        }
    }

    public class RestoreWizardViewModel : WizardViewModel
    {
        public RestoreWizardViewModel(IAgentModel agentModel)
        {
            SetSupportedFeatures(agentModel.GetBackupClientVersionNumber());
        }
    }
}
