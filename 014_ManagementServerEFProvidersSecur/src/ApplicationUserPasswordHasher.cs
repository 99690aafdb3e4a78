using System;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Identity;

namespace ManagementServer.EFProviders.Security
{
    /// <summary>
    /// Hashes a password as the Base64 text of the SHA-512 digest of its UTF-8 bytes (88
    /// characters, the form of the users.UserPassword values). The hash does not depend on the
    /// user, so callers hash with a null user.
    /// </summary>
    public class ApplicationUserPasswordHasher : IPasswordHasher<ApplicationUser>
    {
        public string HashPassword(ApplicationUser user, string password)
        {
            using (var sha512 = SHA512.Create())
            {
                return Convert.ToBase64String(sha512.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty)));
            }
        }

        public PasswordVerificationResult VerifyHashedPassword(ApplicationUser user, string hashedPassword, string providedPassword)
        {
            return !string.IsNullOrEmpty(hashedPassword) && hashedPassword == HashPassword(user, providedPassword)
                ? PasswordVerificationResult.Success
                : PasswordVerificationResult.Failed;
        }
    }
}
