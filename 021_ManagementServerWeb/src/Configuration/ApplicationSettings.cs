namespace ManagementServer.Web.Configuration
{
    /// <summary>
    /// Host settings bound from configuration: listening address and port, HTTPS switch and content root.
    /// </summary>
    public class ApplicationSettings
    {
        public int PortNumber { get; set; }

        /// <summary>
        /// The address Kestrel listens on (for example 127.0.0.1); empty listens on every
        /// interface.
        /// </summary>
        public string ListenAddress { get; set; }

        public bool UseHttps { get; set; }

        public string ContentRoot { get; set; }
    }
}
