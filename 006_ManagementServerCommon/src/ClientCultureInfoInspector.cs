/*
 * Client message inspector that stamps each outgoing request with three empty-namespace headers:
 * the current thread's UI culture name, the username and the password as supplied.
 * CultureInfoInspector reads the headers on the receiving side by these same key constants.
 */
using System.Threading;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace ManagementServer.Common
{
    public class ClientCultureInfoInspector : IClientMessageInspector
    {
        public const string CultureKey = "culture";
        public const string UsernameKey = "username";
        public const string PasswordKey = "pwd";

        public ClientCultureInfoInspector(string username, string password)
        {
            UpdateCredentials(username, password);
        }

        private string Username { get; set; }
        private string Password { get; set; }

        /// <summary>
        /// Changes apply from the next BeforeSendRequest on; requests already sent keep the old
        /// values.
        /// </summary>
        public void UpdateCredentials(string username, string password)
        {
            Username = username;
            Password = password;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState) { }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            request.Headers.Add(MessageHeader.CreateHeader(CultureKey, string.Empty, Thread.CurrentThread.CurrentUICulture.Name));
            request.Headers.Add(MessageHeader.CreateHeader(UsernameKey, string.Empty, Username));
            request.Headers.Add(MessageHeader.CreateHeader(PasswordKey, string.Empty, Password));

            // No correlation state is needed, because AfterReceiveReply does nothing.
            return null;
        }
    }
}
