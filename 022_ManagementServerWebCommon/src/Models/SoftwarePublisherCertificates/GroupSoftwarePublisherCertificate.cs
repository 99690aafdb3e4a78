/*
 * Links a group to a named software publisher certificate; its id is marked as the key.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.SoftwarePublisherCertificates
{
    public class GroupSoftwarePublisherCertificate
    {
        [Key]
        public long GroupSoftwarePublisherCertificateId { get; set; }

        public long GroupId { get; set; }

        public string Name { get; set; }
    }
}
