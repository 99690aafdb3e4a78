using AutoMapper;
using Encryption;

namespace ManagementServer.Database.Model.Mapping.Resolvers
{
    /// <summary>Converts a plain (decrypted) string to its encrypted, stored form; null and empty stay as they are.</summary>
    public class DecryptedStringResolver : IValueConverter<string, string>
    {
        public string Convert(string sourceMember, ResolutionContext context)
        {
            return string.IsNullOrEmpty(sourceMember) ? sourceMember : EncryptionUtility.Encrypt(sourceMember);
        }
    }
}
