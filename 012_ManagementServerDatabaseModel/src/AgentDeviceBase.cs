/*
 * Holds the columns that every agent device class here inherits: name, status, timestamps,
 * capacity and file system, plus the owning agent.
 */
namespace ManagementServer.Database.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public abstract class AgentDeviceBase
    {
        public AgentDeviceBase()
        {
            // Both timestamps start at construction time in UTC. When a row is loaded from the
            // database, the stored values replace them.
            this.Created = DateTime.UtcNow;
            this.LastModified = DateTime.UtcNow;
        }

        /// <summary>
        /// Shares its name with agent's key, so by naming it pairs with the Agent navigation below.
        /// </summary>
        public long AgentId { get; set; }

        [Required]
        [StringLength(99)]
        public string Name { get; set; }

        [StringLength(256)]
        public string DeviceStatus { get; set; }

        [StringLength(21)]
        public string DeviceStatusType { get; set; }

        public Nullable<System.DateTime> DeviceStatusUpdated { get; set; }

        public System.DateTime Created { get; set; }

        public System.DateTime LastModified { get; set; }

        public Nullable<long> Size { get; set; }

        public Nullable<long> FreeSpace { get; set; }

        [StringLength(32)]
        public string FileSystem { get; set; }

        public virtual agent Agent { get; set; }
    }
}
