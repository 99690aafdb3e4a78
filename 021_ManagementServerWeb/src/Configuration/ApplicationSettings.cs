namespace ManagementServer.Web.Configuration
{
    /// <summary>
    /// Host settings bound from configuration: listening port, HTTPS switch and content root.
    /// </summary>
    public class ApplicationSettings
    {
        public int PortNumber { get; set; }

        public bool UseHttps { get; set; }

        public string ContentRoot { get; set; }
    }
}
