using System;

namespace ManagementServer.Web.Common.Utilities
{
    public static class EncodingUtilities
    {
        /// <summary>
        /// Decodes a hex string such as a web hook signature ("ab12..."); throws FormatException on
        /// anything that is not hex of even length.
        /// </summary>
        public static byte[] FromHex(this string content)
        {
            return Convert.FromHexString(content);
        }
    }
}
