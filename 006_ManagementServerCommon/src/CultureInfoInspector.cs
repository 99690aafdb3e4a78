/*
 * Dispatch inspector that restores the caller's UI culture and authenticates each incoming request
 * from its headers, setting Thread.CurrentPrincipal for the rest of the call. The username header
 * and the encrypted password header are decrypted and checked through the membership provider, and
 * the roles come from the role provider. Used as a client inspector, it forwards only the current
 * UI culture and no credentials.
 */
using System;
using System.Globalization;
using System.Threading;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using Encryption;

namespace ManagementServer.Common
{
    public class CultureInfoInspector : IDispatchMessageInspector, IClientMessageInspector
    {
        private readonly IMembershipProvider _membershipProvider;
        private readonly IRoleProvider _roleProvider;

        public CultureInfoInspector(IMembershipProvider membershipProvider, IRoleProvider roleProvider)
        {
            _membershipProvider = membershipProvider;
            _roleProvider = roleProvider;
        }

        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            string username = null, password = null;

            var cultureHeaderIndex = request.Headers.FindHeader(ClientCultureInfoInspector.CultureKey, string.Empty);
            if (cultureHeaderIndex != -1)
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(request.Headers.GetHeader<string>(cultureHeaderIndex));

            var usernameHeaderIndex = request.Headers.FindHeader(ClientCultureInfoInspector.UsernameKey, string.Empty);
            if (usernameHeaderIndex != -1)
            {
                username = request.Headers.GetHeader<string>(usernameHeaderIndex);
            }

            var passwordHeaderIndex = request.Headers.FindHeader(ClientCultureInfoInspector.PasswordKey, string.Empty);
            if (passwordHeaderIndex != -1)
            {
                password = request.Headers.GetHeader<string>(passwordHeaderIndex);
            }

            // Both headers must be present and non-empty; otherwise the principal is cleared and
            // the call proceeds unauthenticated.
            if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password))
            {
                var decryptedCredential = EncryptionUtility.Decrypt(password, null);
                var isValidCredential = false;
                Guid guid;
                // The decrypted value decides which check runs: text that parses as a GUID is
                // validated as an API key and anything else as a password. A password that is
                // itself GUID-formatted therefore takes the API key path.
                if (Guid.TryParse(decryptedCredential, out guid))
                {
                    // It's valid credential from agent
                    isValidCredential = _membershipProvider.ValidateUserByApiKey(username, guid);
                }
                else
                {
                    // It's valid credential from manager
                    isValidCredential = _membershipProvider.ValidateUser(username, decryptedCredential);
                }
                if (isValidCredential)
                {
                    // The role provider's Name becomes the identity's authentication type, and its
                    // roles for this user become the principal's roles.
                    var identity = new System.Security.Principal.GenericIdentity(username, _roleProvider.Name);
                    var roles = _roleProvider.GetRolesForUser(username);
                    Thread.CurrentPrincipal = new System.Security.Principal.GenericPrincipal(identity, roles);
                }
                else
                {
                    // Setting null, rather than leaving the thread untouched, stops a principal
                    // left by an earlier request on this thread from applying to this one.
                    Thread.CurrentPrincipal = null;
                }
            }
            else
            {
                Thread.CurrentPrincipal = null;
            }               
            // Null correlation state, since BeforeSendReply ignores it.
            return null;
        }

        public void BeforeSendReply(ref Message reply, object correlationState) { }

        public void AfterReceiveReply(ref Message reply, object correlationState) { }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            request.Headers.Add(MessageHeader.CreateHeader(ClientCultureInfoInspector.CultureKey, string.Empty, Thread.CurrentThread.CurrentUICulture.Name));
            return null;
        }
    }
}
