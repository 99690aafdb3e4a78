using System;
using System.Security.Cryptography;
using System.Text;

namespace ManagementServer.Web.Common.Models.CloudStorageAccounts
{
    /// <summary>
    /// Hashes a password into the form the backup server keeps for an account (its HashedPassword,
    /// stored as the cloud storage account's Password), so the two can be compared.
    /// </summary>
    public class CloudStorageAccountPasswordHasher
    {
        public static readonly CloudStorageAccountPasswordHasher PasswordHasher = new CloudStorageAccountPasswordHasher();

        public string HashPassword(string password)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password ?? string.Empty)));
        }
    }
}
