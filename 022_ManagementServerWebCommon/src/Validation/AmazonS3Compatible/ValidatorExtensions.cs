using FluentValidation;

namespace ManagementServer.Web.Common.Validation.AmazonS3Compatible
{
    /// <summary>
    /// The validator extensions for Amazon shared objects.
    /// </summary>
    public static class ValidatorExtensions
    {
        /// <summary>
        /// Verify all characters in the string are either unreserved or part of the valid subset.
        /// </summary>
        /// <typeparam name="T">The type.</typeparam>
        /// <param name="ruleBuilder">The rule to build off of.</param>
        /// <returns>The rule builder to chain on.</returns>
        public static IRuleBuilderOptions<T, string> AmazonS3ObjectKeyName<T>(this IRuleBuilder<T, string> ruleBuilder)
        {
            // A null string would throw in the foreach; callers guard with When so only non-empty
            // values reach this.
            return ruleBuilder.Must(x =>
            {
                foreach (char character in x)
                {
                    // Unreserved
                    if (!InRange(character, 'a', 'z') &&
                        !InRange(character, 'A', 'Z') &&
                        !InRange(character, '0', '9') &&
                        !OneOf(character, '!', '-', '_', '.', '*', '\'', '(', ')'))
                    {
                        // Invalid subset
                        if (OneOf(character, '&', '$', '@', '=', ';', '/', ':', '+', ' ', ',', '?') ||
                            InRange(character, '\x00', '\x1F') ||
                            character == '\x7F')
                        {
                            // Characters that need special handling in object key names are
                            // rejected rather than escaped.
                            return false;
                        }

                        // All reserved and remaining invalid
                        if (OneOf(character, '\\', '{', '}', '^', '%', '`', '[', ']', '"', '<', '>', '~', '#', '|') ||
                            character > '\x7F')
                        {
                            // Any non-ASCII character is rejected, so the valid set matches
                            // exactly the list in the message.
                            return false;
                        }
                    }
                }

                return true;

            }).WithMessage((_, __) => "'{PropertyName}' contains invalid characters. Only the following characters are valid: !'()*-.0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ_abcdefghijklmnopqrstuvwxyz");
        }

        private static bool InRange(char c, char min, char max)
        {
            // Single unsigned comparison: if c is below min the subtraction wraps to a large value
            // and fails the test. 'a'..'z' with 'B' gives (uint)-31, which is far above 25.
            return (uint)(c - min) <= (uint)(max - min);
        }

        private static bool OneOf(char c, params char[] chars)
        {
            foreach (char cc in chars)
            {
                if (c == cc)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
