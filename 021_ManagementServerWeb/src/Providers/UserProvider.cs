/*
 * Reads the current user's name from the request's claims principal and keeps a password in the
 * HTTP session. The password is encrypted with EncryptionUtility before it is written and
 * decrypted after it is read, and all of this state lives in the current HttpContext.
 */
using System.Security.Principal;
using Encryption;
using System.Security.Claims;
using ManagementServer.Web.Common.Providers;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.Providers
{
    public class UserProvider : IUserProvider
    {
        private readonly IHttpContextAccessor httpContextAccessor;

        public UserProvider(IHttpContextAccessor httpContextAccessor)
        {
            this.httpContextAccessor = httpContextAccessor;
        }

        public string GetName()
        {
            var httpContext = httpContextAccessor.HttpContext;
            ClaimsPrincipal claimsPrincipal = httpContext.User; 
            return claimsPrincipal.Identity.Name;
        }

        public void SavePassword(string password)
        {
            // Overwrites any earlier value stored under the "Password" key for this session.
            httpContextAccessor.HttpContext.Session.SetString("Password", EncryptionUtility.Encrypt(password));
        }

        public string GetPassword()
        {
            var encryptedPassword = httpContextAccessor.HttpContext.Session.GetString("Password");
            // Returns null when nothing was saved in this session, skipping decryption.
            return encryptedPassword == null ? null : EncryptionUtility.Decrypt(encryptedPassword);
        }
    }
}
