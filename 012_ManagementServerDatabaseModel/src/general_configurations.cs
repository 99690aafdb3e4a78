/*
 * Per-user settings row for the general_configurations table, holding a byte time format plus who
 * modified it and when. The unique index on UserId allows at most one row per user.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("general_configurations")]
    public class general_configurations
    {
        [Key]
        public long GeneralConfigurationId { get; set; }

        [Index("UK_general_configurations", IsUnique = true)]
        public long UserId { get; set; }

        public byte TimeFormat { get; set; }
        public long ModifiedBy { get; set; }
        public DateTime ModifiedDate { get; set; }

        public virtual user user { get; set; }
        public virtual user user1 { get; set; }
    }
}
