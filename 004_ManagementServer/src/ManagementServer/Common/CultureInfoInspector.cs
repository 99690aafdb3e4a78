/*
 * Server-side reader for the headers that ClientCultureInfoInspector writes. For each incoming
 * request it applies the culture header to the current thread, then reads the username and
 * encrypted password headers. It decrypts the password, validates the user through the membership
 * provider, and makes a valid user the thread's principal, with roles from the Roles provider. In
 * every other case the principal is cleared. As a client inspector it sends only the culture
 * header.
 */
using System;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.ServiceModel;
using System.Threading;
using System.Globalization;
using System.Web.Security;
using System.Security.Principal;
using Encryption;

namespace ManagementServer.Common
{
    public class CultureInfoInspector : IDispatchMessageInspector, IClientMessageInspector
    {
        #region Fields
        private IMembershipProvider membershipProvider;
        #endregion

        #region Constructors
        public CultureInfoInspector(IMembershipProvider membershipProvider)
        {
            this.membershipProvider = membershipProvider;
        }
        #endregion

        #region IDispatchMessageInspector Members
        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            string username = null, encryptedPassword = null;

            // FindHeader returns -1 when the header is absent; the thread culture is then left
            // unchanged.
            int index = request.Headers.FindHeader(ClientCultureInfoInspector.CultureKey, string.Empty);
            if (index != -1)
            {
                var culture = request.Headers.GetHeader<string>(index);
                // The CultureInfo constructor throws for a culture name it does not recognise.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            }

            index = request.Headers.FindHeader(ClientCultureInfoInspector.UsernameKey, string.Empty);
            if (index != -1)
            {
                username = request.Headers.GetHeader<string>(index);
            }

            index = request.Headers.FindHeader(ClientCultureInfoInspector.PasswordKey, string.Empty);
            if (index != -1)
            {
                encryptedPassword = request.Headers.GetHeader<string>(index);
            }

            // Both headers must be present and non-empty, or the request is left without a
            // principal.
            if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(encryptedPassword))
            {
                var password = Encryption.EncryptionUtility.Decrypt(encryptedPassword, null);

                bool validUser = false;
                Guid apiKey;
                // A decrypted password that parses as a Guid is checked as an API key; any other
                // text goes through normal password validation.
                if (Guid.TryParse(password, out apiKey))
                    validUser = membershipProvider.ValidateUserByApiKey(username, apiKey);
                else
                    validUser = membershipProvider.ValidateUser(username, password);

                if (!validUser)
                {
                    // A failed check does not reject the message; it clears the principal, and the
                    // request goes on as anonymous.
                    Thread.CurrentPrincipal = null;
                    return null;
                }

                // The identity's authentication type is the name of the configured Roles provider.
                IIdentity identity = new GenericIdentity(username, Roles.Provider.Name);
                var roles = Roles.GetRolesForUser(username);
                IPrincipal myPrincipal = new GenericPrincipal(identity, roles);
                System.Threading.Thread.CurrentPrincipal = myPrincipal;
            }
            else
            {
                // Clears any principal the thread already holds, so a request without credentials
                // cannot inherit an earlier caller's identity.
                Thread.CurrentPrincipal = null;
            }

            return null;
        }

        public void BeforeSendReply(ref Message reply, object correlationState)
        {
        }
        #endregion

        #region IClientMessageInspector Members
        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            // Only the culture is sent, with no credentials, unlike ClientCultureInfoInspector.
            request.Headers.Add(MessageHeader.CreateHeader(ClientCultureInfoInspector.CultureKey, string.Empty, Thread.CurrentThread.CurrentUICulture.Name));
            return null;
        }
        #endregion
    }
}
