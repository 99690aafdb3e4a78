namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    public class ObnoLorEmailServer : EmailServer
    {
        /// <summary>
        /// Tag value for this e-mail server subtype in the JSON.
        /// </summary>
        public const string OdataType = "#EmailServer.ObnoLorEmailServer";
    }
}
