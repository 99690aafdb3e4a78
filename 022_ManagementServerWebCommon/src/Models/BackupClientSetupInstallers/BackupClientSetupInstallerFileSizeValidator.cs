/*
 * FluentValidation rule that accepts a file size between 1 byte and one gibibyte, both ends
 * included. On failure it puts both the limit and the actual size into the error text through
 * Humanizer.
 */
using Humanizer;
using Humanizer.Bytes;
using FluentValidation;
using FluentValidation.Validators;

namespace ManagementServer.Web.Common.Models.BackupClientSetupInstallers
{
    public class BackupClientSetupInstallerFileSizeValidator<T> : PropertyValidator<T, long>
    {
        /// <summary>
        /// 1024 * 1024 * 1024 = 1073741824, which still fits in an int.
        /// </summary>
        private static readonly int OneGigabyteInBytes = 1 * 1024 * 1024 * 1024;

        public override string Name => "BackupClientSetupInstallerFileSizeValidator";

        public override bool IsValid(ValidationContext<T> context, long size)
        {
            // A size of zero is rejected, as is 1073741825, which is one byte over the limit.
            if (size < 1 || size > OneGigabyteInBytes)
            {
                context.MessageFormatter.AppendArgument("DynamicError", $@"'File' size must be between 1 byte and {OneGigabyteInBytes.Bytes().Humanize("#")}. The file size was {size.Bytes().Humanize("B")}.");

                return false;
            }

            return true;
        }

        protected override string GetDefaultMessageTemplate(string errorCode)
        {
            return "{DynamicError}";
        }
    }
}
