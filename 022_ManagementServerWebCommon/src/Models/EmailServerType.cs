/*
 * Lookup entity pairing a key with the name of an e-mail server type.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models
{
    public class EmailServerType
    {
        [Key]
        public long EmailServerTypeId { get; set; }

        public string Name { get; set; }
    }
}
