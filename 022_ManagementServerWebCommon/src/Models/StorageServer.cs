namespace ManagementServer.Web.Common.Models
{
    /// <summary>The storage server information.</summary>
    public class StorageServer
    {
        /// <summary>Gets or sets the storage server id.</summary>
        public long StorageServerId { get; set; }

        /// <summary>Gets or sets the url.</summary>
        public string Url { get; set; }

        /// <summary>Gets or sets the server address.</summary>
        public string ServerAddress { get; set; }

        /// <summary>Gets or sets the server port.</summary>
        public int ServerPort { get; set; }
    }
}
