using AutoMapper;
using Encryption;

namespace ManagementServer.Database.Model.Mapping.Resolvers
{
    /// <summary>Converts an encrypted (stored) string to its plain text; null and empty stay as they are.</summary>
    public class EncryptedStringResolver : IValueConverter<string, string>
    {
        public string Convert(string sourceMember, ResolutionContext context)
        {
            return string.IsNullOrEmpty(sourceMember) ? sourceMember : EncryptionUtility.Decrypt(sourceMember);
        }
    }
}
