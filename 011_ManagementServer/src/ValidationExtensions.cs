using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using System.Text.RegularExpressions;

namespace ManagementServer
{
    /// <summary>
    /// Extension helpers that validate input strings and show or clear validation errors by binding
    /// a control's Tag to a CustomValidation source.
    /// </summary>
    public static class ValidationExtensions
    {
        /// <summary>
        /// The trailing \s* lets an address with trailing whitespace still match; leading
        /// whitespace fails because ^ is followed directly by \w.
        /// </summary>
        public const string emailExpression = "^\\w+([-+.]\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*\\s*$";

        public static void SetValidation(this FrameworkElement frameworkElement, string message)
        {
            // Each call makes a new CustomValidation source and replaces any earlier Tag binding
            // on the element.
            CustomValidation validationError = new CustomValidation(message);

            // TwoWay with ValidatesOnExceptions is needed so UpdateSource writes back into
            // ValidationError and any exception it throws shows as a validation error.
            Binding validationBinding = new Binding("ValidationError")
            {
                Mode = BindingMode.TwoWay,
                NotifyOnValidationError = true,
                ValidatesOnExceptions = true,
                Source = validationError
            };
            frameworkElement.SetBinding(FrameworkElement.TagProperty, validationBinding);
        }

        public static void RaiseValidationError(this FrameworkElement frameworkElement)
        {
            // Returns null when SetValidation was never called on this element, so raising an
            // error is then a no-op.
            BindingExpression bindingExpression = frameworkElement.GetBindingExpression(FrameworkElement.TagProperty);

            if (bindingExpression != null)
            {
                // The cast assumes the Tag binding came from SetValidation; any other Tag binding
                // source throws InvalidCastException here.
                var validationBindingError = (CustomValidation)bindingExpression.DataItem;
                validationBindingError.ShowErrorMessage = true;

                // Pushing the value back to the source is what triggers the validation pass with
                // the flag just set.
                bindingExpression.UpdateSource();
            }
        }

        public static void ClearValidationError(this FrameworkElement frameworkElement)
        {
            BindingExpression bindingExpression = frameworkElement.GetBindingExpression(FrameworkElement.TagProperty);
            if (bindingExpression != null)
            {
                // Same cast assumption as RaiseValidationError: the Tag binding must have a
                // CustomValidation source.
                var validationBindingError = (CustomValidation)bindingExpression.DataItem;
                validationBindingError.ShowErrorMessage = false;

                bindingExpression.UpdateSource();
            }
        }

        /// <summary>
        /// Accepts only letters, digits, whitespace and non-spacing marks, so punctuation such as
        /// "-" or "." fails; an empty string is valid.
        /// </summary>
        public static bool IsTextValid(this string inputText)
        {
            bool valid = true;

            foreach (char letter in inputText)
            {
                // Non-spacing marks are allowed so combining accents, as in decomposed letters, do
                // not fail the check.
                if ((!char.IsWhiteSpace(letter)) &&
                    (!char.IsLetterOrDigit(letter)) &&
                    (CharUnicodeInfo.GetUnicodeCategory(letter) != UnicodeCategory.NonSpacingMark))
                {
                    valid = false;
                    break;
                }
            }

            return valid;
        }

        /// <summary>
        /// Valid only if the text parses as an Int32 once group separators are removed, so "1,234"
        /// passes in en-US but values above 2147483647 fail.
        /// </summary>
        public static bool IsNumberValid(this string inputNumber)
        {
            bool valid = true;
            int parsedInt = -1;
            // Both the current culture and the UI culture separators are stripped, since the two
            // cultures may differ.
            inputNumber = inputNumber.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, "");
            inputNumber = inputNumber.Replace(CultureInfo.CurrentUICulture.NumberFormat.NumberGroupSeparator, "");
            // TryParse uses the current culture, so a decimal like "1.5" fails and a leading sign
            // is accepted.
            if (!(Int32.TryParse(inputNumber, out parsedInt)))
            {
                valid = false;
            }
            return valid;
        }

        public static bool IsEmailValid(this string inputEmail)
        {
            return Regex.IsMatch(inputEmail, emailExpression);
        }

        public static bool AreEmailsValid(this string inputEmails)
        {
            return Regex.IsMatch(inputEmails, "^(\\w+([-+.]\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*\\s*[;]?\\s*\\b)*$");
        }

        public static bool IsValidWindowsFilename(this string filename)
        {
            // Rejects reserved device names with or without an extension (e.g. "CON.txt"), names
            // starting with ".", and control characters or \ ? : " ; | /; "*" and "<" are allowed,
            // so wildcards such as "*.log" pass.
            return Regex.IsMatch(filename, "^(?!^(PRN|AUX|CLOCK\\$|NUL|CON|COM\\d|LPT\\d|\\..*)(\\..+)?$)[^\\x00-\\x1f\\\\?:\\\";|/]+$", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Every delimited entry must be a valid file name; an empty entry, e.g. from "a;;b" or a
        /// trailing delimiter, fails because the filename regex needs at least one character.
        /// </summary>
        public static bool AreValidWildcards(this string wildcards, char delimiter)
        {
            string[] wildcardEntries = wildcards.Split(delimiter);
            foreach (string wildcard in wildcardEntries)
            {
                if (!IsValidWindowsFilename(wildcard))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Accepts drive paths such as "c:\dir\" or UNC paths "\\server\share\..."; custom
        /// variables in angle brackets are stripped before matching.
        /// </summary>
        public static bool IsValidWindowsPath(this string path, bool supportCustomPathVariables = true)
        {

            string pathModified = path;
            // There are cases where Windows path validation can cause exceptions. For example, check path strings starting with
            // "Network\" or that contains "\\"
            if (pathModified.StartsWith("Network\\"))
            {
                // If string starts with "Network\" replace it with "\".
                pathModified = @"\" + pathModified.Substring("Network".Length);
            }
            else if (pathModified.StartsWith(@"\\") == false)
            {
                // If string does not start with "\\" but contains "\\" somewhere in it, keep the part from the "\\" on
                if (pathModified.Contains(@"\\"))
                {
                    // Everything before the first "\\" is dropped, so "x:\a\\srv\s" is checked as
                    // "\\srv\s".
                    int charLocation = pathModified.IndexOf(@"\\");
                    int charCount = pathModified.Length - (charLocation);
                    pathModified = pathModified.Substring(charLocation, charCount);
                }
            }

            // A drive prefix must be followed by "\", so "c:" alone or "c:dir" fails; a UNC prefix
            // needs both a server and a share segment.
            string pathRegex = @"^(?:[a-z]:|\\\\[^`~!@#\$%\^&\*\(\)=+_\[\]\{\}\\\|;:'""\,<>/\?]+\\[^""/\\[\]:\|<>+=;\,\?\*]+)\\(?:[^\\/:*?""<>|\r\n]+\\)*[^\\/:*?""<>|\r\n]*$";
            // support custom variablesin the path
            if (supportCustomPathVariables)
            {
                // modify path to support custom path variables
                if (!IsBalancedExpression(pathModified, '<', '>'))
                {
                    return false;
                }
                // An empty variable "<>" counts as invalid even though it is balanced.
                if (pathModified.Contains("<>"))
                {
                    return false;
                }
                // Runs after the "Network\" rewrite, so a path starting with a variable is given a
                // drive prefix only when it is not a UNC path.
                if (pathModified.IndexOf("<") == 0)
                {
                    // make Windows path valid if it starts with only with variables, e.g.  "<volume>\user\"
                    pathModified = "c:\\" + pathModified; // make path valid by inserting "c:\"
                }
                // Appending two dummy segments gives the UNC part a server and share even after
                // the brackets are removed.
                if (pathModified.IndexOf(@"\\") == 0 && pathModified.IndexOf("<") > 0)
                {
                    // make Windows path valid if it contains a network path with variable in the volume name, e.g.  \\fileserver\\<volume>\user\
                    pathModified = pathModified + "o\\o\\";  // augment path e.g. to \\fileserver\\<volume>\user\o\o\
                }

                // hack: pathto evaluate valid using Windows regex
                pathModified = pathModified.Replace("<", "");
                // Only the bracket characters are removed; the variable name stays and must itself
                // contain only characters the regex allows.
                pathModified = pathModified.Replace(">", "");

                // modify regex to support custom path variables
                pathRegex = pathRegex.Replace("<>", "");   // accept empty variables
            }

            return Regex.IsMatch(pathModified, pathRegex, RegexOptions.IgnoreCase);
        }

        // Check if string has expressions in balance, e.g. <> in "txt<variable>another" are balanced but not in "txt<variable"
        private static bool IsBalancedExpression(string str, char open, char close)
        {
            // Each open position is pushed and each close pops one, so nesting like "<<a>>" is
            // balanced while "><" fails on the first close.
            System.Collections.Generic.Stack<int> braces = new System.Collections.Generic.Stack<int>(str.Length);

            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == open)
                {
                    // Store the position of the open brace ...
                    braces.Push(i);
                }
                else if (str[i] == close)
                {
                    if (braces.Count == 0)
                    {
                        // We have a close brace with no open brace ...
                        return false;
                    }
                    braces.Pop(); // Get rid of the open brace.
                }
            }
            // If there are unclosed open braces, the expression is not balanced ...
            if (braces.Count > 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
