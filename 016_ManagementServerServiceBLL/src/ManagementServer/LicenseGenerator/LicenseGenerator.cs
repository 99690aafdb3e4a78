/*
 * Checks a key code against a serial number by prefixing the serial with a fixed string, hashing
 * it with HMAC-SHA256 under a hex-decoded key, and grouping 25 digest characters as five
 * dash-separated groups of five.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace ManagementServer.LicenseGenerator

{
	public class LicenseGenerator
	{
		private const string HashKey = "HASH_KEY_HEX_PLACEHOLDER";
		private const string SynevelKey = "KEY_PREFIX_PLACEHOLDER";

		public bool Validate(string serialNumber, string keyCode)
		{
			// Dashes are ignored but case is not, so a lowercase key code fails, and a null one
			// throws.
			return FormatKey(ComputeKey(ParseInput(serialNumber))).Replace("-", string.Empty).Equals(keyCode.Replace("-", string.Empty));
		}
        
		private static byte[] HexToByte(string hexString)
		{
			var returnBytes = new byte[hexString.Length / 2];
			for (var i = 0; i < returnBytes.Length; i++)
			{
				returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
			}
			return returnBytes;
		}

		private string FormatKey(string generatedKey)
		{
			// Keeps characters 5 to 29 of the 64 hex digits, inserting dashes from the highest
			// index down so earlier inserts don't shift later positions.
			return generatedKey.Substring(5, 25).ToUpper().Insert(20, "-").Insert(15, "-").Insert(10, "-").Insert(5, "-");
		}

		private string ComputeKey(string input)
		{
			byte[] hashValue;
			using (var mySHA256 = new HMACSHA256())
			{
				mySHA256.Key = HexToByte(HashKey);
				hashValue = mySHA256.ComputeHash(Encoding.Unicode.GetBytes(input));
			}
			var result = new StringBuilder();
			for (var i = 0; i < hashValue.Length; i++)
			{
				result.Append(hashValue[i].ToString("x2"));
			}
			return result.ToString();
		}

		private string ParseInput(string input)
		{
			return SynevelKey + input;
		}
	}
}
