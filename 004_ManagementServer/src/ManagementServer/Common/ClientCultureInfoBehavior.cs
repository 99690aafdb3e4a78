/*
 * Client-side WCF endpoint behavior that adds an inspector to every outgoing request. The
 * inspector puts the UI culture and the credentials into the request headers, and the password is
 * encrypted before the inspector receives it.
 */
using System;
using System.ServiceModel.Description;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using Encryption;
namespace ManagementServer.Common
{
    public class ClientCultureInfoBehavior : IEndpointBehavior
    {
        #region Fields
        /// <summary>
        /// Static, so all instances of this behavior and every endpoint they were applied to share
        /// one inspector. Constructing another behavior replaces the credentials for all of them,
        /// and the last constructor call wins.
        /// </summary>
        private static ClientCultureInfoInspector inspector;
        #endregion

        #region Constructors
        public ClientCultureInfoBehavior(string username, string password)
        {
            Username = username;
            Password = password;

            // Only the encrypted form is passed on; the plain password stays in the private
            // property.
            var encPwd = EncryptionUtility.Encrypt(Password);

            //Only create the inspector if we don't already have one set.
            if (inspector == null)
            {
                inspector = new ClientCultureInfoInspector(Username, encPwd);
            }
            else
            {
                inspector.UpdateCredentials(Username, encPwd);
            }
        }
        #endregion

        #region Properties
        private string Username { get; set; }
        private string Password { get; set; }
        #endregion

        #region IEndpointBehavior Members
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // The shared inspector is added, so an endpoint sends whatever credentials were set
            // most recently.
            clientRuntime.MessageInspectors.Add(inspector);
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            // This behavior is for clients only, and applying it to a service endpoint throws.
            throw new NotImplementedException("Behavior not available for dispatcher!");
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
        #endregion
    }
}
