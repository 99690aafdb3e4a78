using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using ManagementServer.Common;

namespace ManagementServer.Client.Common
{
    /// <summary>
    /// Provides static members to update the Binding element with a proper username and password (when needed) 
    /// </summary>
    public class ManagementServiceBindingHelper
    {
        /// <summary>
        /// Updates the username and password on a ManagementService binding element.
        /// This method partially exists because of a Silverlight bug where Credentials are not properly
        /// associated with http bindings in certain scenarios (e.g. - when WCF services are hosted by Windows Services or any other scenario using Windows Impersonation)
        /// </summary>
        /// <param name="client">The client whose binding element needs updating</param>
        /// <param name="username">The username to use when conenct on http bindings</param>
        /// <param name="password">The password to use when connecting on http bindings</param>
        public static void UpdateCredentials(DuplexClientBase<ManagementService.IManagementService> client,
            string username, string password)
        {
            // Remove the previous credentials behavior
            ClientCultureInfoBehavior cultureInfoBehavior = client.Endpoint.Behaviors.Find<ClientCultureInfoBehavior>();
            // The old behaviour is removed before adding, so the endpoint holds one
            // ClientCultureInfoBehavior carrying the current credentials. Behaviours are keyed by
            // type, so adding a second one throws. Null username and password is how Logout clears
            // them.
            if (cultureInfoBehavior != null)
            {
                client.Endpoint.Behaviors.Remove(cultureInfoBehavior);
            }

            // Update the binding element to contain the new ClientCredentials
            client.Endpoint.Behaviors.Add(new ClientCultureInfoBehavior(username, password));
        }
    }
}
