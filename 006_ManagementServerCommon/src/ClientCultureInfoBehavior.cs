/*
 * Client-side WCF endpoint behavior that adds the culture and credential header inspector to
 * outgoing calls. The password is encrypted in the constructor, and every instance feeds the same
 * static inspector. Constructing a new behavior therefore changes the credentials sent through
 * every endpoint it was already applied to.
 */
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace ManagementServer.Common
{
    public class ClientCultureInfoBehavior : IEndpointBehavior
    {
        /// <summary>
        /// Static: the first constructor call creates it, and later calls only overwrite its
        /// credentials.
        /// </summary>
        private static ClientCultureInfoInspector inspector;

        public ClientCultureInfoBehavior(string username, string password)
        {
            Username = username;
            Password = password;

            var encryptedPassword = Encryption.EncryptionUtility.Encrypt(Password);

            if (inspector == null)
                inspector = new ClientCultureInfoInspector(Username, encryptedPassword);
            else
                inspector.UpdateCredentials(Username, encryptedPassword);
        }

        private string Username { get; set; }
        private string Password { get; set; }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.ClientMessageInspectors.Add(inspector);
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            // Throws, so this behavior must only be added to client endpoints.
            throw new System.NotImplementedException("Behavior not available for dispatcher!");
        }

        public void Validate(ServiceEndpoint endpoint) { }
    }
}
