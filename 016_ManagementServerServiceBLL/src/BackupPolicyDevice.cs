/*
 * Carries a backup policy's device settings (policy id, device path, media name and session name)
 * between a transport object and three database row shapes: plain, group-scoped and agent-scoped.
 * Static converters read rows into this object, and the ConvertTo methods build new rows.
 * ApplyChanges overwrites an existing row in place. Equals checks this object against any of the
 * row shapes or another instance. All of them use the same four fields, and ClassId is never read
 * or written by these methods.
 */
#region

using System.Runtime.Serialization;

#endregion
namespace ManagementServer.Service.BLL
{
    /// <summary>
    /// Lets data contract serialization recognise these two derived device types when a value is
    /// typed as this base class.
    /// </summary>
    [KnownType(typeof(CloudStorageDevice))]
    [KnownType(typeof(NetworkDevice))]
    public class BackupPolicyDevice
    {
        /// <summary>
        /// Starts SessionName as a non-null string. The converters below still overwrite it with
        /// whatever the row holds, including null.
        /// </summary>
        public BackupPolicyDevice()
        {
            SessionName = string.Empty;
        }

        /// <summary>
        /// No converter, Equals overload or ApplyChanges method here touches this value, so it
        /// survives only as long as this object does.
        /// </summary>
        public string ClassId { get; set; }
        public long PolicyId { get; set; }
        public string DevicePath { get; set; }
        public string MediaName { get; set; }

        public string SessionName { get; set; }

        /// <summary>
        /// Each row shape maps to the same four fields. The group or agent id on a row is dropped,
        /// so it has to be supplied again when converting back.
        /// </summary>
        public static BackupPolicyDevice ConvertToBackupPolicyDevice(Database.Model.policy_device device)
        {
            if (device == null)
            {
                return null;
            }

            return new BackupPolicyDevice
            {
                PolicyId = device.PolicyId,
                DevicePath = device.DevicePath,
                MediaName = device.MediaName,
                SessionName = device.SessionName
            };
        }

        public static BackupPolicyDevice ConvertToBackupPolicyDevice(Database.Model.group_policy_device device)
        {
            if (device == null)
            {
                return null;
            }

            return new BackupPolicyDevice
            {
                PolicyId = device.PolicyId,
                DevicePath = device.DevicePath,
                MediaName = device.MediaName,
                SessionName = device.SessionName
            };
        }

        public static BackupPolicyDevice ConvertToBackupPolicyDevice(Database.Model.agent_policy_device device)
        {
            if (device == null)
            {
                return null;
            }

            return new BackupPolicyDevice
            {
                PolicyId = device.PolicyId,
                DevicePath = device.DevicePath,
                MediaName = device.MediaName,
                SessionName = device.SessionName
            };
        }

        /// <summary>
        /// Routes to the typed overload that matches the runtime type. Unknown types and null
        /// compare as not equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (obj is Database.Model.policy_device policyDevice)
            {
                return this.Equals(policyDevice);
            }

            if (obj is Database.Model.group_policy_device groupPolicyDevice)
            {
                return this.Equals(groupPolicyDevice);
            }

            if (obj is Database.Model.agent_policy_device agentPolicyDevice)
            {
                return this.Equals(agentPolicyDevice);
            }

            if (obj is BackupPolicyDevice backupPolicyDevice)
            {
                return this.Equals(backupPolicyDevice);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Compares all four fields with ordinal, case-sensitive string equality. For example,
        /// session "S1" against a row holding "s1" gives false even when the id, path and media
        /// name match.
        /// </summary>
        public bool Equals(Database.Model.policy_device device)
        {
            if (device == null)
            {
                return false;
            }

            return PolicyId == device.PolicyId && DevicePath == device.DevicePath &&
                   MediaName == device.MediaName && SessionName == device.SessionName;
        }

        public bool Equals(Database.Model.group_policy_device device)
        {
            if (device == null)
            {
                return false;
            }

            return PolicyId == device.PolicyId && DevicePath == device.DevicePath &&
                   MediaName == device.MediaName && SessionName == device.SessionName;
        }

        public bool Equals(Database.Model.agent_policy_device device)
        {
            if (device == null)
            {
                return false;
            }

            return PolicyId == device.PolicyId && DevicePath == device.DevicePath &&
                   MediaName == device.MediaName && SessionName == device.SessionName;
        }

        public bool Equals(BackupPolicyDevice device)
        {
            if (device == null)
            {
                return false;
            }

            return PolicyId == device.PolicyId && DevicePath == device.DevicePath &&
                   MediaName == device.MediaName && SessionName == device.SessionName;
        }

        /// <summary>
        /// Builds a new row for insertion. To update a row that already exists, use ApplyChanges
        /// instead.
        /// </summary>
        public Database.Model.policy_device ConvertToPolicyDevice()
        {
            return new Database.Model.policy_device()
            {
                PolicyId = PolicyId,
                DevicePath = DevicePath,
                MediaName = MediaName,
                SessionName = SessionName
            };
        }

        /// <summary>
        /// The group id is not stored on this object, so the caller must supply it here.
        /// </summary>
        public Database.Model.group_policy_device ConvertToGroupPolicyDevice(long groupId)
        {
            return new Database.Model.group_policy_device()
            {
                PolicyId = PolicyId,
                DevicePath = DevicePath,
                MediaName = MediaName,
                SessionName = SessionName,
                GroupId = groupId
            };
        }

        /// <summary>
        /// The agent id is not stored on this object, so the caller must supply it here.
        /// </summary>
        public Database.Model.agent_policy_device ConvertToAgentPolicyDevice(long agentId)
        {
            return new Database.Model.agent_policy_device()
            {
                PolicyId = PolicyId,
                DevicePath = DevicePath,
                MediaName = MediaName,
                SessionName = SessionName,
                AgentId = agentId
            };
        }

        /// <summary>
        /// Updates an existing, typically tracked, row in place, and a null row is ignored without
        /// error. PolicyId is overwritten too, so this object's id must already match the row
        /// unless moving the row is intended.
        /// </summary>
        public void ApplyChanges(Database.Model.policy_device d)
        {
            if(d == null)
            {
                return;
            }

            d.PolicyId = PolicyId;
            d.DevicePath = DevicePath;
            d.MediaName = MediaName;
            d.SessionName = SessionName;
        }

        /// <summary>
        /// Leaves GroupId untouched, so the row stays with its current group.
        /// </summary>
        public void ApplyChanges(Database.Model.group_policy_device d)
        {
            if (d == null)
            {
                return;
            }

            d.PolicyId = PolicyId;
            d.DevicePath = DevicePath;
            d.MediaName = MediaName;
            d.SessionName = SessionName;
        }

        /// <summary>
        /// Leaves AgentId untouched, so the row stays with its current agent.
        /// </summary>
        public void ApplyChanges(Database.Model.agent_policy_device d)
        {
            if (d == null)
            {
                return;
            }

            d.PolicyId = PolicyId;
            d.DevicePath = DevicePath;
            d.MediaName = MediaName;
            d.SessionName = SessionName;
        }
    }
}
