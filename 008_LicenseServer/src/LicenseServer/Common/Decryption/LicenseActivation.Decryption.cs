/*
 * Turns an encrypted activation key into a LicenseActivation and checks it against the caller's
 * license information. The key is Base64-decoded and split into a 16-byte IV and ciphertext. The
 * ciphertext is decrypted with a Rijndael key that Rfc2898DeriveBytes derives from Password, Salt
 * and Iterations, then gunzipped, read as UTF-8 and XML-deserialized. DecryptLicenseActivationKey
 * then compares the license key, hardware key and product fields, and throws a specific exception
 * at the first mismatch. Salt is a public static property, so replacing it changes the key for
 * every later call.
 */
namespace LicenseServer.Common.Decryption
{
   using System;
   using System.IO;
   using System.Security.Cryptography;
   using System.Text;
   using System.IO.Compression;

   using Exceptions;

   using CustomXmlSerializer;

   using LicenseServer.Client;
   using LicenseServer.Web.Services.LicenseRegistration;

   class LicenseActivationDecryptionHelper
   {
      public const string Password = "PASSWORD_PLACEHOLDER";
      /// <summary>
      /// The derived key depends on this count, Password and Salt, so all three must equal those
      /// used to encrypt, or decryption fails or yields unreadable data.
      /// </summary>
      public const int Iterations = 12214;

      static LicenseActivationDecryptionHelper()
      {
         Salt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER_VALUE");
      }

      public static byte[] Salt { get; set; }

      /// <summary>
      /// For 48 decoded bytes, the first 16 become the IV and the other 32 are decrypted. Fewer
      /// than 16 bytes makes the array length negative and the allocation throws.
      /// </summary>
      public static string Decrypt(string cipherText)
      {
         byte[] data = Convert.FromBase64String(cipherText);
         byte[] initializationVector = new byte[16];
         byte[] dataToDecrypt = new byte[data.Length - initializationVector.Length];

         Buffer.BlockCopy(data, 0, initializationVector, 0, initializationVector.Length);
         Buffer.BlockCopy(data, initializationVector.Length, dataToDecrypt, 0, dataToDecrypt.Length);

         using (Rfc2898DeriveBytes symmetricKey = new Rfc2898DeriveBytes(Password, Salt, Iterations))
         {
            using (RijndaelManaged rijndaelManaged = new RijndaelManaged())
            {
               // RijndaelManaged defaults to a 256-bit key and a 128-bit block, so 32 derived
               // bytes form the key and the 16-byte IV matches the block size.
               rijndaelManaged.Key = symmetricKey.GetBytes(rijndaelManaged.KeySize / 8);
               rijndaelManaged.IV = initializationVector;
               using (Stream stream = new MemoryStream())
               {
                  using (CryptoStream cryptoStream = new CryptoStream(stream, rijndaelManaged.CreateDecryptor(), CryptoStreamMode.Write))
                  {
                     cryptoStream.Write(dataToDecrypt, 0, dataToDecrypt.Length);
                     cryptoStream.Flush();
                     // Close writes the final block and removes padding before the bytes are read.
                     // It also closes the MemoryStream, whose ToArray still works after closing.
                     cryptoStream.Close();
                     return Unzip(((MemoryStream)stream).ToArray());
                  }
               }
            }
         }
      }

      public static LicenseActivation Deserialize(string unencryptedLicenseActivation)
      {
         return XmlSerializationHelper.Deserialize<LicenseActivation>(unencryptedLicenseActivation);
      }

      public static LicenseActivation DecryptAndDeserialize(string encryptedLicenseActivation)
      {
         return Deserialize(Decrypt(encryptedLicenseActivation));
      }

      /// <summary>
      /// Checks run in this order: the arguments, then decryption with any exception rewrapped as
      /// InvalidActivationKeyException carrying the key, then the ILicenseInformation cast, a
      /// case-insensitive license key match, the machine check and finally the product fields.
      /// </summary>
      public static LicenseActivation DecryptLicenseActivationKey(object licenseInformation, string licenseActivationKey)
      {
         if (licenseInformation == null) throw new ArgumentNullException(nameof(licenseInformation));

         if (string.IsNullOrEmpty(licenseActivationKey)) throw new ArgumentNullException(nameof(licenseActivationKey));

         LicenseActivation licenseActivation;
         try
         {
            licenseActivation = DeserializeLicenseActivationKey(licenseActivationKey);
         }
         catch (Exception ex)
         {
            throw new InvalidActivationKeyException(licenseActivationKey, ex);
         }

         ILicenseInformation licInfo = licenseInformation as ILicenseInformation;
         if (licInfo == null)
            throw new ArgumentException(nameof(licenseInformation));
         
         if (string.Compare(licInfo.LicenseKey, licenseActivation.LicenseKey, StringComparison.OrdinalIgnoreCase) != 0)
         {
            throw new LicenseKeyNotFoundException(licInfo.LicenseKey);
         }

         // An activation without a hardware key is not tied to a machine; otherwise the current
         // machine id must pass the comparison.
         if (!string.IsNullOrEmpty(licenseActivation.HardwareKey))
         {
            string machineId = MachineFingerPrint.GetId();
            if (MachineFingerPrint.IsDifferentMachine(licenseActivation.HardwareKey, machineId))
            {
               throw new InvalidMachineException(machineId);
            }
         }

         ValidateProduct(licInfo, licenseActivation);
         return licenseActivation;
      }

      public static string Unzip(byte[] bytes)
      {
         using (var msi = new MemoryStream(bytes))
         using (var mso = new MemoryStream())
         {
            using (var gs = new GZipStream(msi, CompressionMode.Decompress))
            {
               CopyTo(gs, mso);
            }

            return Encoding.UTF8.GetString(mso.ToArray());
         }
      }

      /// <summary>
      /// Copies in 4096-byte chunks until Read returns 0 at the end of the source.
      /// </summary>
      public static void CopyTo(Stream src, Stream dest)
      {
         byte[] bytes = new byte[4096];
         int cnt;
         while ((cnt = src.Read(bytes, 0, bytes.Length)) != 0)
         {
            dest.Write(bytes, 0, cnt);
         }
      }

      /// <summary>
      /// Null input returns null; any other value is decrypted and deserialized.
      /// </summary>
      public static LicenseActivation DeserializeLicenseActivationKey(string encryptedLicenseActivation)
      {
         LicenseActivation licenseActivation = null;
         if (encryptedLicenseActivation != null)
         {
            licenseActivation = DecryptAndDeserialize(encryptedLicenseActivation);
         }
         return licenseActivation;
      }

      /// <summary>
      /// Company full name, company short name and major version must match case-insensitively, in
      /// that order, and the exception names the first field that differs. Backup client licenses
      /// are then matched on OEMId, all others on ProductName.
      /// </summary>
      private static void ValidateProduct(ILicenseInformation licenseInformation, LicenseActivation licenseActivation)
      {
         if (string.Compare(licenseInformation.Product.CompanyFullName, licenseActivation.CompanyFullName, StringComparison.OrdinalIgnoreCase) != 0)
            throw new InvalidProductException("CompanyFullName");

         if (string.Compare(licenseInformation.Product.CompanyShortName, licenseActivation.CompanyShortName, StringComparison.OrdinalIgnoreCase) != 0)
            throw new InvalidProductException("CompanyShortName");

         if (string.Compare(licenseInformation.Product.MajorVersion, licenseActivation.MajorVersion, StringComparison.OrdinalIgnoreCase) != 0)
            throw new InvalidProductException("MajorVersion");

         if (licenseInformation is BackupClientLicenseInformation)
         {
            if ((licenseInformation as BackupClientLicenseInformation).OEMId != licenseActivation.StorageClientLicenseActivation.OEMId) throw new InvalidProductException("OEMId");
         }
         else
         {
            if (string.Compare(licenseInformation.Product.ProductName, licenseActivation.ProductName, StringComparison.OrdinalIgnoreCase) != 0) throw new InvalidProductException("ProductName");
         }
      }
   }
}
