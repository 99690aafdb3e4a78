/*
 * A backup policy device type that adds no members of its own beyond its constructor.
 */
using ManagementServer.Database.Model.Localization;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace ManagementServer.Service.BLL
{
    public class CloudStorageDevice : BackupPolicyDevice
    {
        public CloudStorageDevice()
        {
            // Each new instance starts with this fixed ClassId prefix.
            ClassId = "nnwb://";
        }
    }
}
