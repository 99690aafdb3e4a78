// Stands in for EmailValidation.EmailValidator (EmailValidation package): checks the address syntax
// (dot-atom or quoted local part, host name or bracketed IP literal).
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace EmailValidation
{
    public static class EmailValidator
    {
        private static readonly Regex LocalPart = new Regex(@"^([A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+(\.[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+)*|""([^""\\]|\\.)*"")$");
        private static readonly Regex Label = new Regex(@"^[A-Za-z0-9]([A-Za-z0-9-]{0,61}[A-Za-z0-9])?$");

        public static bool Validate(string email, bool allowTopLevelDomains = false, bool allowInternational = false)
        {
            // A null address makes this stub return false, whereas the EmailValidation package
            // throws ArgumentNullException for null.
            if (string.IsNullOrEmpty(email) || email.Length > 254)
            {
                return false;
            }

            if (!allowInternational && email.Any(c => c > '\x7F'))
            {
                return false;
            }

            int at = email.LastIndexOf('@');
            if (at < 1 || at == email.Length - 1 || at > 64)
            {
                return false;
            }

            string local = email.Substring(0, at);
            string domain = email.Substring(at + 1);
            if (allowInternational)
            {
                local = new string(local.Select(c => c > '\x7F' ? 'a' : c).ToArray());
                domain = new string(domain.Select(c => c > '\x7F' ? 'a' : c).ToArray());
            }

            if (!LocalPart.IsMatch(local))
            {
                return false;
            }

            if (domain.StartsWith("[") && domain.EndsWith("]"))
            {
                string literal = domain.Substring(1, domain.Length - 2);
                if (literal.StartsWith("IPv6:"))
                {
                    literal = literal.Substring(5);
                    return IPAddress.TryParse(literal, out var v6) && v6.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6;
                }

                return IPAddress.TryParse(literal, out var v4) && v4.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && literal.Count(c => c == '.') == 3;
            }

            string[] labels = domain.Split('.');
            if (labels.Length < 2 && !allowTopLevelDomains)
            {
                return false;
            }

            return labels.All(Label.IsMatch) && !labels[labels.Length - 1].All(char.IsDigit);
        }
    }
}
