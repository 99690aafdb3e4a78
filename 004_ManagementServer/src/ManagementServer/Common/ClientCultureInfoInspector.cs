/*
 * Client message inspector that adds culture, username and password headers to each outgoing
 * request. CultureInfoInspector reads these headers on the server side through the same public key
 * constants. UpdateCredentials can replace the credentials after construction, and later requests
 * then carry the new values.
 */
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.ServiceModel;
using System.Threading;

namespace ManagementServer.Common
{
    public class ClientCultureInfoInspector : IClientMessageInspector
    {
        #region Fields
        /// <summary>
        /// Headers are created with an empty namespace, so the reader has to look them up with an
        /// empty namespace as well.
        /// </summary>
        public const string CultureKey = "culture";
        public const string UsernameKey = "username";
        public const string PasswordKey = "pwd";
        #endregion

        #region Constructors
        public ClientCultureInfoInspector(string username, string password)
        {
            UpdateCredentials(username, password);
        }
        #endregion

        #region Properties
        private string Username { get; set; }
        private string Password { get; set; }
        #endregion

        #region Public methods
        public void UpdateCredentials(string username, string password)
        {
            Username = username;
            Password = password;
        }
        #endregion

        #region IClientMessageInspector Members
        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            // The culture is taken from the sending thread when the request is sent, not when the
            // inspector is built.
            request.Headers.Add(MessageHeader.CreateHeader(CultureKey, string.Empty,
                                                           Thread.CurrentThread.CurrentUICulture.Name));
            request.Headers.Add(MessageHeader.CreateHeader(UsernameKey, string.Empty, Username));
            request.Headers.Add(MessageHeader.CreateHeader(PasswordKey, string.Empty, Password));
            // No correlation state is needed because AfterReceiveReply does nothing.
            return null;
        }
        #endregion
    }
}
