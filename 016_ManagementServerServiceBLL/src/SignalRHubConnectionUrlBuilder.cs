/*
 * Builds the SignalR hub URL for the configured web server. IIS uses the IIS port and virtual
 * directory, and XSP uses the web server port; the port is omitted when it is the string 80. Any
 * other provider, matched case-sensitively, yields null.
 */
namespace ManagementServer.Service.BLL
{
    public static class SignalRHubConnectionUrlBuilder
    {
        public static string Build(string webServerProvider, string webServerAddress, string iisServerPort, string iisVirtualDirectory, string webServerPort)
        {
            string signalRHubConnectionUrl = null;

            switch (webServerProvider)
            {
                case "IIS":
                    signalRHubConnectionUrl = "http://" + webServerAddress + (iisServerPort == "80" ? string.Empty : ":" + iisServerPort) + "/" + iisVirtualDirectory + "/signalr";
                    break;

                case "XSP":
                    signalRHubConnectionUrl = "http://" + webServerAddress + (webServerPort == "80" ? string.Empty : ":" + webServerPort) + "/signalr";
                    break;

                default:
                    break;
            }
            
            return signalRHubConnectionUrl;
        }
    }
}
