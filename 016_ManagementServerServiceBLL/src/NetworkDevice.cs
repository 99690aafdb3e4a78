/*
 * A backup policy device type that differs from its base only in the class identifier it assigns.
 */
using ManagementServer.Database.Model.Localization;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace ManagementServer.Service.BLL
{
    public class NetworkDevice : BackupPolicyDevice
    {
        public NetworkDevice()
        {
            // Each new instance starts with this fixed ClassId prefix.
            ClassId = "ntwk://";
        }
    }
}
