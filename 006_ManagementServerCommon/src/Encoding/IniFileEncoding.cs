/*
 * Base64 variant whose output avoids '+', '/' and '=' by mapping them to '-', '!' and '_'; Decode
 * reverses the mapping before decoding.
 */
namespace ManagementServer.Common.Encoding
{
    public class IniFileEncoding
    {
        public static string Encode(string data)
        {
            var base64Encoded = Base64.Encode(data);
            return base64Encoded.Replace('+', '-').Replace('/', '!').Replace('=', '_');
        }

        public static string Decode(string data)
        {
            data = data.Replace('-', '+').Replace('!', '/').Replace('_', '=');
            return Base64.Decode(data);
        }
    }
}
