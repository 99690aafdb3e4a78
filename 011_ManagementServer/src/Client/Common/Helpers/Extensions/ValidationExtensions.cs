using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using ManagementServer.ManagementService;

namespace ManagementServer.Client.Common.Helpers.Extensions
{
    public static class ValidationExtensions
    {
        /// <summary>
        /// Trailing whitespace after the address is accepted.
        /// </summary>
        public const string EmailExpression = @"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*\s*$";

        /// <summary>
        /// Binds a WPF element to a validation object.
        /// </summary>
        /// <param name="frameworkElement">Element to be bound.</param>
        /// <param name="message">Error message to be displayed by the validator.</param>
        public static void SetValidation(this FrameworkElement frameworkElement, string message)
        {
            var validator = new CustomValidation(message);
            var binding = new Binding("ValidationError")
            {
                Mode = BindingMode.TwoWay,
                NotifyOnValidationError = true,
                ValidatesOnExceptions = true,
                Source = validator
            };

            // The binding takes over Tag, replacing any value the element held there.
            frameworkElement.SetBinding(FrameworkElement.TagProperty, binding);
        }

        /// <summary>
        /// Raises a validation error.
        /// </summary>
        /// <param name="frameworkElement">Element to have the error raised on.</param>
        public static void RaiseValidationError(this FrameworkElement frameworkElement)
        {
            var bindingExpression = frameworkElement.GetBindingExpression(FrameworkElement.TagProperty);
            if (bindingExpression != null)
            {
                // This cast throws if Tag was bound by something other than SetValidation.
                var validator = (CustomValidation)bindingExpression.DataItem;
                
                // View has to call this method before calling the viewmodel's validate method
                validator.ShowErrorMessage = true;
                // Pushing the value back to the validator lets it raise its error and show the
                // message.
                bindingExpression.UpdateSource();
            }
        }

        public static void ClearValidationError(this FrameworkElement frameworkElement)
        {
            var bindingExpression = frameworkElement.GetBindingExpression(FrameworkElement.TagProperty);
            if (bindingExpression != null)
            {
                var validator = (CustomValidation)bindingExpression.DataItem;
                // This has to be set before UpdateSource so the refresh clears the shown error.
                validator.ShowErrorMessage = false;
                bindingExpression.UpdateSource();
            }
        }

        /// <summary>
        /// Checks for an empty or invalid input
        /// </summary>
        /// <param name="inputText">The text the user has entered</param>
        /// <returns>True if the text is valid otherwise false</returns>
        public static bool IsTextValid(this string inputText)
        {
            return inputText.All(x => char.IsWhiteSpace(x) || char.IsLetterOrDigit(x) || CharUnicodeInfo.GetUnicodeCategory(x) == UnicodeCategory.NonSpacingMark);
        }

        /// <summary>
        /// Checks whether the input is a valid number
        /// </summary>
        /// <param name="inputNumber">The number the user enters</param>
        /// <returns>True if the number is valid</returns>
        public static bool IsNumberValid(this string inputNumber)
        {
            var isNumber = true;
            // Group separators of both the current culture and the UI culture are removed, so
            // "1,000" becomes "1000" where ',' is the separator.
            inputNumber = inputNumber.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, string.Empty);
            inputNumber = inputNumber.Replace(CultureInfo.CurrentUICulture.NumberFormat.NumberGroupSeparator, string.Empty);

            int result;
            // Only whole values in int range pass, so decimals and larger numbers are invalid.
            if (!int.TryParse(inputNumber, out result))
            {
                isNumber = false;
            }

            return isNumber;
        }

        /// <summary>
        /// Checks whether or not the user has entered a valid email address.
        /// </summary>
        /// <param name="inputEmail"></param>
        public static bool IsEmailValid(this string inputEmail)
        {
            return Regex.IsMatch(inputEmail, EmailExpression);
        }

        /// <summary>
        /// Checks whether or not the user has entered one or more valid email addresses.
        /// </summary>
        /// <param name="inputEmails"></param>
        public static bool AreEmailsValid(this string inputEmails)
        {
            // Each address may be followed by one optional ';' and spaces. The group repeats zero
            // or more times, so an empty string also matches.
            return Regex.IsMatch(inputEmails, @"^(\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*\s*[;]?\s*\b)*$");
        }

        public static bool IsValidWindowsFilename(this string fileName)
        {
            // This is case-insensitive. It rejects reserved device names with or without an
            // extension, names starting with '.', control characters and \ ? : " ; | /. At least
            // one character is required.
            return Regex.IsMatch(fileName, @"^(?!^(PRN|AUX|CLOCK\$|NUL|CON|COM\d|LPT\d|\..*)(\..+)?$)[^\x00-\x1f\\?:\"";|/]+$", RegexOptions.IgnoreCase);
        }

        public static bool AreValidWildcards(this string wildcards, char delimiter)
        {
            // A leading, trailing or doubled delimiter gives an empty entry, and an empty entry
            // fails the file name check.
            var filteringWildcards = wildcards.Split(delimiter);
            foreach (var filteringWildcard in filteringWildcards)
            {
                if (!IsValidWindowsFilename(filteringWildcard))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// taken from http://msdn.microsoft.com/en-us/library/ff650303.aspx#vbtskValidatingWindowsFileName.
        /// </summary>
        /// <param name="path">the path to check</param>
        /// <returns>true if the input is a valid windows path</returns>
        public static bool IsValidWindowsPath(this string path, bool supportCustomPathVariables = true)
        {
            var internalPath = path;

            // on the client we show a path like this "Network\\"
            if (internalPath.StartsWith(string.Format("{0}\\", "Network")))
            {
                //// Replace "Network" with "\\"
                internalPath = @"\" + internalPath.Substring("Network".Length);
            }
            else if (!internalPath.StartsWith(@"\\") && internalPath.Contains(@"\\"))
            {
                // in case the network share does not appear at start of the path, it should not be checked on the client
                int index = internalPath.IndexOf(@"\\", StringComparison.Ordinal);
                // Only the text from the first "\\" to the end is kept, so "<var>\\srv\s" is
                // checked as "\\srv\s".
                int length = internalPath.Length - index;

                internalPath = internalPath.Substring(index, length);
            }

            // the path regex below handles simple fixed drives (such as C:\mypath) and network drives (\\server\share\path\file.txt)
            var pathRegex = @"^(?:[a-z]:|\\\\[^`~!@#\$%\^&\*\(\)=+_\[\]\{\}\\\|;:'""\,<>/\?]+\\[^""/\\[\]:\|<>+=;\,\?\*]+)\\(?:[^\\/:*?""<>|\r\n]+\\)*[^\\/:*?""<>|\r\n]*$";

            // custom path does not fit with standard path, handle separately 
            if (supportCustomPathVariables)
            {
                // every custom path variable has to be closed
                if (!IsBalancedExpression(internalPath, '<', '>'))
                {
                    return false;
                }

                // no content inside <> is an error
                if (internalPath.Contains("<>"))
                {
                    return false;
                }

                // A path that opens with a variable gets a drive prefix, so "<root>\logs" is
                // checked as "c:\root\logs".
                if (internalPath.IndexOf("<", StringComparison.Ordinal) == 0)
                {
                    // always start with drive or network
                    // as user can replaces magic path variables with drive, we always want to add a drive temporarily here to make sure the entire path is validated
                    internalPath = @"c:\" + internalPath;
                }

                // The appended "o\o\" gives a network path with variables a share part, so
                // "\\<srv>" becomes "\\srvo\o\" and matches the server\share\ form after the
                // brackets are removed.
                if (internalPath.IndexOf(@"\\", StringComparison.Ordinal) == 0 && internalPath.IndexOf("<", StringComparison.Ordinal) > 0)
                {
                    // add "o\o\" in case of network share - as user can replaces magic path variables with the host
                    // so we want to add 2 odd characters to the end to make sure validation still passes in all cases
                    internalPath += @"o\o\";
                }

                // remove all opening and closing characters.
                internalPath = internalPath.Replace("<", string.Empty);
                internalPath = internalPath.Replace(">", string.Empty);

                // This strips the "<>" pair from the pattern's excluded-character lists. The
                // brackets have already been removed from the path.
                pathRegex = pathRegex.Replace("<>", string.Empty);
            }

            return Regex.IsMatch(internalPath, pathRegex, RegexOptions.IgnoreCase);
        }
        
        /// <summary>
        /// Checks for the balance of the open/close characters in the expression.
        /// </summary>
        /// <param name="str">The string to be checked.</param>
        /// <returns>A Boolean indicating the expression is balanced.</returns>
        private static bool IsBalancedExpression(string str, char open, char close)
        {
            // Only the count of open characters matters, so nested "<<a>>" counts as balanced.
            var stack = new System.Collections.Generic.Stack<int>(str.Length);

            // Traverse the expression
            for (var i = 0; i < str.Length; i++)
            {
                var character = str[i];

                // If the character is the open character, push it on the stack
                if (character == open)
                {
                    stack.Push(i);
                }

                // If the character is the close character, it should have last seen an open character. If not, the expression is not balanced, else pop 
                // a character from the stack
                else if (character == close)
                {
                    if (stack.Count == 0)
                    {
                        // A close character with no open one before it makes the expression
                        // unbalanced at once.
                        return false;
                    }
                    
                    stack.Pop();
                }
            }

            // At the end of expression, if the stack is empty, it is a balanced expression.
            if (stack.Count > 0)
            {
                return false;
            }

            return true;
        }
    }
}
