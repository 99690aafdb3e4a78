using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    /// <summary>
    /// Holds the different types of SMTP servers 
    /// </summary>
    [Table("email_server_types")]
    public class email_server_types
    {
        /// <summary>
        /// Id of the entry
        /// </summary>
        [Key]
        public long EmailServerTypeId { get; set; }

        /// <summary>
        /// Name of the SMTP server
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(10)]
        [Index("UK_email_server_types_name", IsUnique = true)]
        public string Name { get; set; }
    }
}
