/*
 * Carries a storage server's id and host, with a flag telling the view whether that server exists.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Models.StorageServer
{
    public class StorageServerViewModel : BaseViewModel
    {
        public long StorageServerId { get; set; }

        public bool StorageServerExists { get; set; }

        public string StorageServerHost { get; set; }
    }
}
