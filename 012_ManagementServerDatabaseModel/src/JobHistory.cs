/*
 * Maps job records and their lookup tables as Entity Framework code-first entities, using
 * attributes to define table names, keys, lengths and indexes. A job_history row records one job
 * run for an agent, and job_log rows hold binary log content for that run. job_status and
 * job_types are lookup tables with a unique text name and a unique byte value. job_history stores
 * its job type and status as plain bytes with no navigation to those lookups, so they match only
 * by value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("job_history")]
    public class job_history
    {
        /// <summary>
        /// The collections are created up front so that log and notification entries can be added
        /// to a new entity without a null check.
        /// </summary>
        public job_history()
        {
            job_log = new HashSet<job_log>();
            notifications = new HashSet<notification>();
        }

        [Key]
        public long JobId { get; set; }

        /// <summary>
        /// Indexes with the same name become one multi-column index, ordered by the given numbers:
        /// AgentId first, then Status, then StartDateTime.
        /// </summary>
        [Index("IX_job_history_AgentId")]
        [Index("IX_job_history_AgentId_Status_StartDateTime", 1)]
        public long AgentId { get; set; }

        /// <summary>
        /// The value must not be null, but an empty string passes validation.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(512)]
        public string JobName { get; set; }

        public byte JobType { get; set; }

        [Index("IX_job_history_AgentId_Status_StartDateTime", 2)]
        [Index("IX_job_history_Status_StartDateTime", 1)]
        public byte Status { get; set; }

        [Index("IX_job_history_Status_StartDateTime", 2)]
        [Index("IX_job_history_StartDateTime")]
        [Index("IX_job_history_AgentId_Status_StartDateTime", 3)]
        public DateTime StartDateTime { get; set; }

        [Index("IX_job_history_EndDateTime")]
        public DateTime? EndDateTime { get; set; }

        public long? SizeInBytes { get; set; }

        public long? NumberOfFiles { get; set; }

        public long? DurationInSeconds { get; set; }

        public virtual agent agent { get; set; }

        public virtual ICollection<job_log> job_log { get; set; }

        public virtual ICollection<notification> notifications { get; set; }
    }

    [Table("job_log")]
    public class job_log
    {
        /// <summary>
        /// The composite key (JobId, JobTypeId) allows one log row per job and log type. Column
        /// Order sets the key order, and the caller must supply both values because the database
        /// generates neither.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long JobId { get; set; }

        /// <summary>
        /// Required only rejects null, so an empty array is accepted.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        public byte[] JobLog { get; set; }

        [Key]
        [Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int JobTypeId { get; set; }

        public virtual job_history job_history { get; set; }        
    }

    [Table("job_log_types")]
    public class job_log_types
    {
        public job_log_types()
        {
            job_log = new HashSet<job_log>();
        }

        /// <summary>
        /// The id is not generated by the database, so it must be assigned explicitly.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int JobTypeId { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(50)]
        public string JobTypeName { get; set; }

        public virtual ICollection<job_log> job_log { get; set; }
    }

    [Table("job_status")]
    public class job_status
    {
        public job_status()
        {
            actions = new HashSet<action>();
            dashboard_configurations = new HashSet<dashboard_configurations>();
        }

        [Key]
        public long JobStatusId { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(10)]
        [Index("UK_job_status_status", IsUnique = true)]
        public string Status { get; set; }

        [Index("UK_job_status_value", IsUnique = true)]
        public byte Value { get; set; }

        public virtual ICollection<action> actions { get; set; }

        public virtual ICollection<dashboard_configurations> dashboard_configurations { get; set; }
    }

    [Table("job_types")]
    public class job_types
    {
        [Key]
        public long JobTypeId { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(35)]
        [Index("UK_job_types_name", IsUnique = true)]        
        public string Name { get; set; }
        
        /// <summary>
        /// Each job type name and byte value can appear only once.
        /// </summary>
        [Index("UK_job_types_value", IsUnique = true)]
        public byte Value { get; set; }
    }
}
