/*
 * UTF-8 Base64 conversion of strings; Decode throws FormatException when its input is not valid
 * Base64 text.
 */
using System;

namespace ManagementServer.Common.Encoding
{
    public class Base64
    {
        public static string Encode(string data)
        {
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(data));
        }

        public static string Decode(string data)
        {
            var bytes = Convert.FromBase64String(data);
            return System.Text.Encoding.UTF8.GetString(bytes);
        }
    }
}
