/*
 * Converts a plain string into a hash during AutoMapper mapping, so the mapped member holds only
 * the hashed form.
 */
using AutoMapper;
using Microsoft.AspNetCore.Identity;
using ManagementServer.EFProviders.Security;

namespace ManagementServer.Web.Mapping.Resolvers
{
    public class PasswordHasherResolver : IValueConverter<string, string>
    {
        public string Convert(string sourceMember, ResolutionContext context)
        {
            IPasswordHasher<ApplicationUser> passwordService = new ApplicationUserPasswordHasher();

            // No user instance is passed to the hasher; only the input string is hashed.
            return passwordService.HashPassword(null, sourceMember);
        }
    }
}
