using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using ManagementServer.Client.Common;

namespace ManagementServer.Client.Common.Helpers.Extensions
{
    public static class ValidationExtensions
    {
        public const string EmailExpression = @"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*\s*$";

        /// <summary>
        /// Check that the input text contains only whitespace, letters, digits or non-spacing marks
        /// </summary>
        /// <param name="inputText">Reference to input text for validation</param>
        /// <returns>Return bool  True if no other character is found
        /// Return bool  False if the text contains another character</returns>
        public static bool IsTextValid(this string inputText)
        {
            return inputText.All(
                x =>
                    char.IsWhiteSpace(x) ||
                    char.IsLetterOrDigit(x) ||
                    CharUnicodeInfo.GetUnicodeCategory(x) == UnicodeCategory.NonSpacingMark);
        }

        /// <summary>
        /// Check if the input text is a whole number
        /// </summary>
        /// <param name="inputNumber">Reference to input number for validation</param>
        /// <returns>Return bool  True if text is a whole number
        /// Return bool  False if text is not a whole number</returns>
        public static bool IsNumberValid(this string inputNumber)
        {
            bool bNumber = true;
            // Remove group separators
            inputNumber = inputNumber.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, string.Empty);
            inputNumber = inputNumber.Replace(CultureInfo.CurrentUICulture.NumberFormat.NumberGroupSeparator, string.Empty);

            if (!(int.TryParse(inputNumber, out _)))
                bNumber = false;

            return bNumber;
        }

        public static bool IsEmailValid(this string inputEmail)
        {
            return Regex.IsMatch(inputEmail, EmailExpression);
        }

        /// <summary>
        /// Check if the input text matches multiple emails validation
        /// </summary>
        /// <param name="inputEmails">Reference to input email for validation</param>
        /// <returns>Return bool  True if text matches the regular expression
        /// Return bool  False if text  doesn't matches the regular expression</returns>
        public static bool AreEmailsValid(this string inputEmails)
        {
            return Regex.IsMatch(inputEmails, @"^(\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*\s*[;]?\s*\b)*$"); //b word boundary check is added to omit validation of ";" string
        }

        /// <summary>
        /// Check if the input text matches given regular expression
        /// </summary>
        /// <param name="fileName">Reference to input file name for validation</param>
        /// <returns>Return bool  True if text matches the regular expression
        /// Return bool  False if text  doesn't matches the regular expression</returns>
        public static bool IsValidWindowsFilename(this string fileName)
        {
            return Regex.IsMatch(fileName, @"^(?!^(PRN|AUX|CLOCK\$|NUL|CON|COM\d|LPT\d|\..*)(\..+)?$)[^\x00-\x1f\\?:\"";|/]+$", RegexOptions.IgnoreCase);
        }

        public static bool AreValidWildcards(this string wildcards, char delimiter)
        {
            string[] individualWildcards = wildcards.Split(delimiter);
            foreach (string wildcard in individualWildcards)
            {
                if (!IsValidWindowsFilename(wildcard))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Check if the input text matches given regular expression
        /// </summary>
        /// <returns>Return bool  True if text matches the regular expression
        /// Return bool  False if text  doesn't matches the regular expression</returns>
        public static bool IsValidWindowsPath(this string path, bool supportCustomPathVariables = true)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            string windowsPath = path;

            if (windowsPath.StartsWith($@"{Paths.Network}\"))
            {
                windowsPath = @"\" + windowsPath.Substring(Paths.Network.Length);
            }
            else if (!windowsPath.StartsWith(@"\\") && windowsPath.Contains(@"\\"))
            {
                int firstNetworkIndex = windowsPath.IndexOf(@"\\", System.StringComparison.Ordinal);
                int length = windowsPath.Length - firstNetworkIndex;
                windowsPath = windowsPath.Substring(firstNetworkIndex, length);
            }

            string regex = @"^(?:[a-z]:|\\\\[^`~!@#\$%\^&\*\(\)=+_\[\]\{\}\\\|;:'""\,<>/\?]+\\[^""/\\[\]:\|<>+=;\,\?\*]+)\\(?:[^\\/:*?""<>|\r\n]+\\)*[^\\/:*?""<>|\r\n]*$";
            if (supportCustomPathVariables)
            {
                bool isBalanced =
                    IsBalancedExpression(windowsPath, '<', '>');
                if (!isBalanced)
                {
                    return false;
                }
                if (windowsPath.Contains("<>"))
                {
                    return false;
                }

                if (windowsPath.IndexOf("<", System.StringComparison.Ordinal) == 0)
                {
                    windowsPath = @"c:\" + windowsPath;
                }

                if (windowsPath.IndexOf(@"\\", System.StringComparison.Ordinal) == 0 && windowsPath.IndexOf("<", System.StringComparison.Ordinal) > 0)
                {
                    windowsPath = windowsPath + @"o\o\";
                }

                windowsPath = windowsPath.Replace("<", string.Empty);
                windowsPath = windowsPath.Replace(">", string.Empty);

                regex = regex.Replace("<>", string.Empty);
            }

            return Regex.IsMatch(windowsPath, regex, RegexOptions.IgnoreCase);
        }

        private static bool IsBalancedExpression(string str, char open, char close)
        {
            System.Collections.Generic.Stack<int> st = new System.Collections.Generic.Stack<int>(str.Length);
            for (int i = 0; i < str.Length; i++)
            {
                char ch = str[i];
                if (ch == open)
                {
                    st.Push(i);
                }
                else if (ch == close)
                {
                    if (st.Count == 0)
                    {
                        return false;
                    }
                    st.Pop();
                }
            }

            if (st.Count > 0)
            {
                return false;
            }
            return true;
        }
    }
}
