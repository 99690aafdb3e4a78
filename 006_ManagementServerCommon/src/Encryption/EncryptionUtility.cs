/*
 * Turns a string into Base64 AES ciphertext and back. The key and IV are both derived from a
 * passphrase, which is the built-in one unless the caller passes another. Decrypt needs the
 * passphrase Encrypt used, because both methods derive the key and IV the same way.
 */
namespace Encryption
{
    using System;
    using System.Security.Cryptography;
    using System.Text;
    using System.IO;

    /// <summary>
    /// Utility to encrypt and decrypt input passed in.
    /// </summary>
    public static class EncryptionUtility
    {
        /// <summary>
        /// Used whenever the passphrase argument is null or empty.
        /// </summary>
        private const string PassPhrase = "PASSPHRASE_PLACEHOLDER";
        
        public static string Encrypt(string input)
        {
            return Encrypt(input, null);
        }

        public static string Decrypt(string input)
        {
            return Decrypt(input, null);
        }

        /// <summary>
        /// Encrypts the given string
        /// </summary>
        /// <param name="input">Text to be encrypted</param>
        /// <param name="passPhrase">Passphrase (key) used for encryption (optional)</param>
        /// <returns>string</returns>
        public static string Encrypt(string input, string passPhrase)
        {
            // Null is encrypted as an empty string, which still yields one block of padding: 16
            // bytes, or 24 Base64 characters.
            if (input == null) input = string.Empty;
            if (string.IsNullOrEmpty(passPhrase)) passPhrase = PassPhrase;

            byte[] bytesToBeEncrypted = Encoding.UTF8.GetBytes(input);
            byte[] passwordAsBytes = Encoding.UTF8.GetBytes(passPhrase);
            string result;

            using (var aes = new AesManaged())
            {
                // The passphrase's own UTF-8 bytes are the salt, so the key and IV depend on the
                // passphrase alone. Rfc2898DeriveBytes needs a salt of at least 8 bytes, so a
                // shorter passphrase throws ArgumentException.
                var rfc = new Rfc2898DeriveBytes(passPhrase, passwordAsBytes);
                // For AesManaged these maxima are a 128-bit block and a 256-bit key, so 32 key
                // bytes and then 16 IV bytes are taken.
                aes.BlockSize = aes.LegalBlockSizes[0].MaxSize;
                aes.KeySize = aes.LegalKeySizes[0].MaxSize;

                // NOTE: Use a "max" key size like 256
                aes.Key = rfc.GetBytes(aes.KeySize / 8);
                // The IV is read right after the key from the same derivation stream. Decrypt has
                // to take the key first and then the IV, or it gets different bytes.
                aes.IV = rfc.GetBytes(aes.BlockSize / 8);
                using (var encryptor = aes.CreateEncryptor())
                {
                    using (var memStream = new MemoryStream())
                    {
                        using (var cryptStream = new CryptoStream(memStream, encryptor, CryptoStreamMode.Write))
                        {
                            cryptStream.Write(bytesToBeEncrypted, 0, bytesToBeEncrypted.Length);
                            cryptStream.Flush();
                            // Close writes the final padded block into memStream. With the default
                            // PKCS7 padding, a 5-byte input becomes 16 bytes, which is 24 Base64
                            // characters.
                            cryptStream.Close();

                            // MemoryStream.ToArray still returns the bytes after the crypto stream
                            // has closed memStream.
                            byte[] encryptedBytes = memStream.ToArray();
                            result = Convert.ToBase64String(encryptedBytes);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Decrypts the given input
        /// </summary>
        /// <param name="input">Text to be decrypted</param>
        /// <param name="passPhrase">Passphrase (key) used for encryption (optional)</param>
        /// <returns>string</returns>
        public static string Decrypt(string input, string passPhrase)
        {
            if (string.IsNullOrEmpty(passPhrase)) passPhrase = PassPhrase;
            // Empty input returns empty without decrypting. Encrypt itself always yields at least
            // 24 characters.
            if (string.IsNullOrEmpty(input)) return string.Empty;

            // Input that is not valid Base64 throws FormatException.
            var bytesToBeDecrypted = Convert.FromBase64String(input);
            var passwordAsBytes = Encoding.UTF8.GetBytes(passPhrase);

            string result;
            using (var aes = new AesManaged())
            {
                var rfc = new Rfc2898DeriveBytes(passPhrase, passwordAsBytes);
                aes.BlockSize = aes.LegalBlockSizes[0].MaxSize;
                aes.KeySize = aes.LegalKeySizes[0].MaxSize;

                aes.Key = rfc.GetBytes(aes.KeySize / 8);
                aes.IV = rfc.GetBytes(aes.BlockSize / 8);

                using (var decryptor = aes.CreateDecryptor())
                {
                    using (var memStream = new MemoryStream())
                    {
                        var cryptStream = new CryptoStream(memStream, decryptor, CryptoStreamMode.Write);
                        cryptStream.Write(bytesToBeDecrypted, 0, bytesToBeDecrypted.Length);
                        cryptStream.Flush();
                        // Close checks the padding of the last block. A wrong passphrase or
                        // altered text usually fails there with a CryptographicException.
                        cryptStream.Close();

                        var decryptedBytes = memStream.ToArray();
                        result = Encoding.UTF8.GetString(decryptedBytes, 0, decryptedBytes.Length);
                    }
                }
            }

            return result;
        }
    }
}
