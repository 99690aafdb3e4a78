using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    /// <summary>
    /// Certificates that can be used to sign backup client setup installers
    /// </summary>
    [Table("group_software_publisher_certificates")]
    public class GroupSoftwarePublisherCertificate
    {
        /// <summary>
        /// The Row key
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long GroupSoftwarePublisherCertificateId { get; set; }

        /// <summary>
        /// The Group that owns the certificate (not necessarily just signs)
        /// </summary>
        public long GroupId { get; set; }

        /// <summary>
        /// The Name of the Certificate
        /// </summary>
        [StringLength(256)]
        [Required]
        public string Name { get; set; }

        /// <summary>
        /// The PFX container
        /// </summary>
        [Required]
        public byte[] File { get; set; }

        /// <summary>
        /// The Password to the certificate
        /// </summary>
        [StringLength(704)]
        public string Password { get; set; }

        /// <summary>
        /// The Thumbprint of the Cert
        /// </summary>
        [StringLength(40)]
        [Required]
        public string Thumbprint { get; set; }

        /// <summary>
        /// The Header group
        /// </summary>
        [ForeignKey("GroupId")]
        public virtual group Group { get; set; }
    }
}
