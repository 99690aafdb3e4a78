/*
 * Policy shape that redeclares Settings with new as BackupPolicySetting2, serialized under the
 * name Settings2; the inherited members and Validate stay as they are in BackupPolicy.
 */
using ManagementServer.Database.Model.Localization;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using System.Runtime.Serialization;

namespace ManagementServer.Service.BLL
{
    [HasSelfValidation]
    [DataContract]
    public class BackupPolicy2 : BackupPolicy
    {
        [DataMember(Name = "Settings2")]
        public new BackupPolicySetting2 Settings { get; set; }

        /// <summary>
        /// base.Equals compares the inherited BackupPolicy Settings. This method then compares the
        /// Settings2 values, but only when obj is also a BackupPolicy2 and this Settings is set.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }

            if (obj is BackupPolicy2)
            {
                var policy = (BackupPolicy2)obj;
                if (this.Settings != null && !this.Settings.Equals(policy.Settings))
                {
                    return false;
                }
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
