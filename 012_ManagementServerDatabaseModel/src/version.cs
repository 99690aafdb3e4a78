using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    /// <summary>
    /// The single row naming the schema version of the database, e.g. "21.0.306.0".
    /// </summary>
    [Table("version")]
    public class version
    {
        [Key]
        public long VersionId { get; set; }

        [Required]
        [StringLength(32)]
        public string VersionNumber { get; set; }
    }
}
