using FluentValidation;
using FluentValidation.Validators;
using Humanizer;
using ManagementServer.Client.Common.Helpers.Extensions;
using ManagementServer.Web.Common.Helpers;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using ManagementServer.Web.Common.Models.Jobs.Settings;
using ManagementServer.Web.Common.Models.StorageServers;
using Microsoft.Extensions.Logging;
using System;
using System.Linq.Expressions;
using BLLLicenseService = ManagementServer.Service.BLL.Services.ILicenseService;
using Kendo.Mvc.Extensions;

namespace ManagementServer.Web.Common.Validation
{
    /// <summary>
    /// Rule helpers for backup job, device and storage server models; each returns the rule builder
    /// so further rules and messages can chain on.
    /// </summary>
    public static class ValidatorExtensions
    {
        /// <summary>
        /// BCl must be registered to the same customer ID as the logged in user.
        /// </summary>
        /// <typeparam name="T">The type.</typeparam>
        /// <param name="ruleBuilder">The rule to build off of.</param>
        /// <param name="licenseService">The license service for getting the license server client.</param>
        /// <param name="loggerFactory">The logger for logging any potential errors.</param>
        /// <returns>The rule builder to chain on.</returns>
        public static IRuleBuilderOptions<T, string> BackupClientLicenseKeyMustBeValid<T>(this IRuleBuilder<T, string> ruleBuilder, BLLLicenseService licenseService, ILoggerFactory loggerFactory)
        {
            // The logger is created here so callers only pass a factory; the validator receives a
            // logger typed to itself.
            return ruleBuilder.SetValidator(new BackupClientLicenseKeyValidator<T>(licenseService, loggerFactory.CreateLogger<BackupClientLicenseKeyValidator<T>>()));
        }

        /// <summary>
        /// Can this be considered a valid Windows filename.
        /// </summary>
        /// <typeparam name="T">The type.</typeparam>
        /// <param name="ruleBuilder">The rule to build off of.</param>
        /// <returns>The rule builder to chain on.</returns>
        public static IRuleBuilderOptions<T, string> IsValidWindowsFilename<T>(this IRuleBuilder<T, string> ruleBuilder)
        {
            // The check itself lives in ValidationExtensions; this only attaches the message,
            // which echoes the rejected value.
            return ruleBuilder
                .Must(fileName => ValidationExtensions.IsValidWindowsFilename(fileName))
                .WithMessage("'{PropertyValue}' is not a valid Windows file name.");
        }

        /// <summary>
        /// Validates the length of the given path if the last subfolder in the path isn't already the given file name.
        /// </summary>
        /// <typeparam name="T">The type.</typeparam>
        /// <param name="ruleBuilder">The rule to build off of.</param>
        /// <param name="maximumLength">The max length of the string.</param>
        /// <param name="directory">The name of the folder being appended to the path.</param>
        /// <returns>The rule builder to chain on.</returns>
        public static IRuleBuilderOptions<T, string> MaximumLengthWithAppendedDirectory<T>(this IRuleBuilder<T, string> ruleBuilder, int maximumLength, string directory)
        {
            // The three-argument Must overload is used to get the validation context, so the
            // message can report both the limit and the measured length.
            return ruleBuilder.Must((T rootObject, string path, ValidationContext<T> context) =>
            {
                // MaxLength is added before any early exit so the message placeholder is always
                // filled.
                context.MessageFormatter.AppendArgument("MaxLength", maximumLength);

                // A null or empty path counts as zero characters and therefore always passes;
                // emptiness must be checked by a separate rule.
                int charCount = 0;

                if (!string.IsNullOrEmpty(path))
                {
                    var split = path;

                    // Only drive-letter paths such as "C:\Data" get the folder appended; UNC or
                    // relative paths are measured as entered. With directory "Backups", "C:\Data"
                    // becomes "C:\Data\Backups", 15 characters, while "C:\Data\Backups" is left at
                    // 15.
                    if (split.IndexOf(':') == 1 &&
                        !split.EndsWith($@"\{directory}"))
                    {
                        // Path.Combine inserts the separator only when the path does not already
                        // end with one, so "C:\" plus "Backups" gives "C:\Backups", not
                        // "C:\\Backups".
                        split = System.IO.Path.Combine(split, directory);
                    }

                    charCount = split.Length;
                }

                context.MessageFormatter.AppendArgument("CharCount", charCount);

                // The limit is inclusive: a length equal to maximumLength passes.
                return charCount <= maximumLength;

            }).WithMessage("The length of '{PropertyName}' must be {MaxLength} characters or fewer. You entered {CharCount} characters.");
        }

        /// <summary>
        /// Adds a rule for a property object:
        /// comma-delimited,
        /// 0 or more items, where if it has 1+ all items must be valid email addresses.
        /// </summary>
        /// <param name="ruleBuilder">The rule to build off of.</param>
        /// <returns>THe rule builder to chain on.</returns>
        public static IRuleBuilderOptions<SendEmailNotifications, string> OneOrMoreEmailAddresses(this IRuleBuilder<SendEmailNotifications, string> ruleBuilder)
        {
            // All parsing of the comma-delimited list, including the empty case, is left to
            // EmailAddressValidator.
            return ruleBuilder.SetValidator(new EmailAddressValidator());
        }

        /// <summary>
        /// Validation for password.
        /// </summary>
        /// <param name="ruleBuilder">The rule builder.</param>
        /// <param name="jobHelper">The job helper.</param>
        /// <returns>The rule builder.</returns>
        public static IRuleBuilderOptions<BackupSettings, string> EmptyWhenEncryptionTypeIsNoneOrDestinationIsACloudDevice(this IRuleBuilder<BackupSettings, string> ruleBuilder, IJobHelper jobHelper)
        {
            // Using ApplyConditionTo.CurrentValidator to apply the condition to just this rule (not subsequent rules).
            return ruleBuilder.Empty().When(x => x.Encryption == EncryptionType.None || jobHelper.IsDestinationACloudDevice(), ApplyConditionTo.CurrentValidator);
        }

        /// <summary>
        /// Validation for password.
        /// </summary>
        /// <param name="ruleBuilder">The rule builder.</param>
        /// <param name="jobHelper">The job helper.</param>
        /// <returns>The rule builder.</returns>
        public static IRuleBuilderOptions<BackupSettings, string> NotEmptyWhenEncryptionTypeIsNotNoneAndDestinationIsNotACloudDevice(this IRuleBuilder<BackupSettings, string> ruleBuilder, IJobHelper jobHelper)
        {
            // Using ApplyConditionTo.CurrentValidator to apply the condition to just this rule (not subsequent rules).
            return ruleBuilder.NotEmpty().When(x => x.Encryption != EncryptionType.None && string.IsNullOrEmpty(x.EncryptionKey) && jobHelper.IsNotDestinationACloudDevice() && (jobHelper.IsJobNew() || jobHelper.RequiresEncryptionKey()), ApplyConditionTo.CurrentValidator);
        }

        /// <summary>
        /// Validation that the value is true when the destination is a cloud storage device.
        /// </summary>
        /// <param name="ruleBuilder">The rule builder.</param>
        /// <param name="jobHelper">The job helper.</param>
        /// <returns>The rule builder.</returns>
        public static IRuleBuilderOptions<BackupSettings, bool> TrueWhenDestinationIsACloudStorageDevice(this IRuleBuilderInitial<BackupSettings, bool> ruleBuilder, IJobHelper jobHelper)
        {
            // Only applies when jobHelper reports a cloud destination; on other destinations any
            // value passes.
            return ruleBuilder.EqualWhenDestinationIsACloudStorageDevice(true, jobHelper);
        }

        /// <summary>
        /// Validation that the value is false when the destination is a cloud storage device.
        /// </summary>
        /// <param name="ruleBuilder">The rule builder.</param>
        /// <param name="jobHelper">The job helper.</param>
        /// <returns>The rule builder.</returns>
        public static IRuleBuilderOptions<BackupSettings, bool> FalseWhenDestinationIsACloudStorageDevice(this IRuleBuilderInitial<BackupSettings, bool> ruleBuilder, IJobHelper jobHelper)
        {
            return ruleBuilder.EqualWhenDestinationIsACloudStorageDevice(false, jobHelper);
        }

        /// <summary>
        /// Validation that the value equals the given value when the destination is a cloud storage device.
        /// </summary>
        /// <typeparam name="TProperty">The type of the property.</typeparam>
        /// <param name="ruleBuilder">The rule builder.</param>
        /// <param name="value">The value to be compared with.</param>
        /// <param name="jobHelper">The job helper.</param>
        /// <returns>The rule builder.</returns>
        public static IRuleBuilderOptions<BackupSettings, TProperty> EqualWhenDestinationIsACloudStorageDevice<TProperty>(this IRuleBuilder<BackupSettings, TProperty> ruleBuilder, TProperty value, IJobHelper jobHelper)
        {
            // The value is baked into the message text when the rule is built, while the doubled
            // braces leave {PropertyName} for FluentValidation to fill in.
            return ruleBuilder.Equal(x => value).WhenDestinationIsACloudStorageDevice(jobHelper).WithMessage($"'{{PropertyName}}' must be '{value}' when the target destination is a cloud storage device.");
        }

        /// <summary>
        /// Validation that the value equals the given value when the destination is an Amazon S3 device.
        /// </summary>
        /// <typeparam name="TProperty">The type of the property.</typeparam>
        /// <param name="ruleBuilder">The rule builder.</param>
        /// <param name="value">The value to be compared with.</param>
        /// <param name="jobHelper">The job helper.</param>
        /// <returns>The rule builder.</returns>
        public static IRuleBuilderOptions<BackupSettings, TProperty> EqualWhenDestinationIsAnAmazonS3Device<TProperty>(this IRuleBuilder<BackupSettings, TProperty> ruleBuilder, TProperty value, IJobHelper jobHelper)
        {
            return ruleBuilder.Equal(x => value).WhenDestinationIsAnAmazonS3Device(jobHelper).WithMessage($"'{{PropertyName}}' must be '{value}' when the target destination is an Amazon S3 device.");
        }

        /// <summary>
        /// Validation that the value equals the given value when the destination is an Amazon S3 compatible device.
        /// </summary>
        /// <typeparam name="TProperty">The type of the property.</typeparam>
        /// <param name="ruleBuilder">The rule builder.</param>
        /// <param name="value">The value to be compared with.</param>
        /// <param name="jobHelper">The job helper.</param>
        /// <returns>The rule builder.</returns>
        public static IRuleBuilderOptions<BackupSettings, TProperty> EqualWhenDestinationIsAnAmazonS3CompatibleDevice<TProperty>(this IRuleBuilder<BackupSettings, TProperty> ruleBuilder, TProperty value, IJobHelper jobHelper)
        {
            return ruleBuilder.Equal(x => value).WhenDestinationIsAnAmazonS3CompatibleDevice(jobHelper).WithMessage($"'{{PropertyName}}' must be '{value}' when the target destination is an Amazon S3 compatible device.");
        }

        /// <summary>
        /// Applies the current rule only when the destination is a cloud storage device.
        /// </summary>
        /// <param name="ruleBuilder">The rule builder.</param>
        /// <param name="jobHelper">The job helper.</param>
        /// <returns>The rule builder.</returns>
        public static IRuleBuilderOptions<BackupSettings, TProperty> WhenDestinationIsACloudStorageDevice<TProperty>(this IRuleBuilderOptions<BackupSettings, TProperty> ruleBuilder, IJobHelper jobHelper)
        {
            // The condition is read from jobHelper at validation time, not from the model, so the
            // result depends on the helper's state for the current job. CurrentValidator limits it
            // to the preceding validator only.
            return ruleBuilder.When(x => jobHelper.IsDestinationACloudDevice(), ApplyConditionTo.CurrentValidator);
        }

        /// <summary>
        /// Applies the current rule only when the destination is an Amazon S3 device.
        /// </summary>
        /// <param name="ruleBuilder">The rule builder.</param>
        /// <param name="jobHelper">The job helper.</param>
        /// <returns>The rule builder.</returns>
        public static IRuleBuilderOptions<BackupSettings, TProperty> WhenDestinationIsAnAmazonS3Device<TProperty>(this IRuleBuilderOptions<BackupSettings, TProperty> ruleBuilder, IJobHelper jobHelper)
        {
            return ruleBuilder.When(x => jobHelper.IsDestinationAnAmazonS3Device(), ApplyConditionTo.CurrentValidator);
        }

        /// <summary>
        /// Applies the current rule only when the destination is an Amazon S3 compatible device.
        /// </summary>
        /// <param name="ruleBuilder">The rule builder.</param>
        /// <param name="jobHelper">The job helper.</param>
        /// <returns>The rule builder.</returns>
        public static IRuleBuilderOptions<BackupSettings, TProperty> WhenDestinationIsAnAmazonS3CompatibleDevice<TProperty>(this IRuleBuilderOptions<BackupSettings, TProperty> ruleBuilder, IJobHelper jobHelper)
        {
            return ruleBuilder.When(x => jobHelper.IsAmazonS3CompatibleDevice(), ApplyConditionTo.CurrentValidator);
        }

        /// <summary>
        /// Validation for encryption key.
        /// </summary>
        /// <typeparam name="T">The amazon s3 compatible device</typeparam>
        /// <param name="ruleBuilder">The rule builder</param>
        /// <returns>The rule builder.</returns>
        public static IRuleBuilderOptions<T, string> MatchesEncryptionKey<T>(this IRuleBuilderInitial<T, string> ruleBuilder)
            where T : IAmazonS3CompatibleDeviceViewModel
        {
            // The model is cast to the device interface to read EncryptionKey, so T must also
            // implement IAmazonS3CompatibleDevice or the cast throws at validation time.
            return ruleBuilder.Equal(x => ((IAmazonS3CompatibleDevice)x).EncryptionKey)
                              .WithMessage(x => $"'{{PropertyName}}' must match '{nameof(IAmazonS3CompatibleDevice.EncryptionKey).SplitPascalCase()}'.");
        }

        /// <summary>
        /// The amazon s3 compatible storage server timeout range with also accepting -1 millisecond for the timeout being disabled.
        /// </summary>
        /// <typeparam name="T">The storage server.</typeparam>
        /// <param name="ruleBuilder">The rule builder.</param>
        /// <returns>The rule builder.</returns>
        public static IRuleBuilderOptions<T, TimeSpan?> WithinAmazonS3CompatibleStorageServerTimeoutRange<T>(this IRuleBuilder<T, TimeSpan?> ruleBuilder)
        {
            // -1 ms means the timeout is disabled. Otherwise the range is above zero up to
            // 86399000 ms, i.e. 23:59:59; a null value fails because both comparisons with null
            // are false.
            return ruleBuilder.Must(x => x == TimeSpan.FromMilliseconds(-1) || (x > TimeSpan.Zero && x <= TimeSpan.FromMilliseconds(86399000)));
        }

        /// <summary>
        /// The amazon s3 compatible storage server timeout range with also the timeout being disabled. With custom error message indicating the timeout range that is valid.
        /// </summary>
        /// <typeparam name="T">The storage server.</typeparam>
        /// <param name="ruleBuilder">The rule builder.</param>
        /// <returns>The rule builder.</returns>
        public static IRuleBuilderOptions<T, TimeSpan?> WithinAmazonS3CompatibleStorageServerTimeoutRangeWithMessage<T>(this IRuleBuilder<T, TimeSpan?> ruleBuilder)
            where T : IAmazonS3CompatibleStorageServer
        {
            // NotNull reports a null timeout and the range check lets null pass, so the message's
            // x.Timeout.Value is only reached for a non-null timeout; the message reads the
            // model's Timeout property, not the validated value.
            // precision 3 with units hours to seconds renders e.g. 90061000 ms as "1 day..."
            // capped to hours, giving "25 hours, 1 minute, 1 second".
            return ruleBuilder.NotNull()
                              .Must(x => x == null || x == TimeSpan.FromMilliseconds(-1) || (x > TimeSpan.Zero && x <= TimeSpan.FromMilliseconds(86399000)))
                              .WithMessage(x => $"'{{PropertyName}}' must be disabled or between '1 second' and '23 hours, 59 minutes, and 59 seconds'. You entered {x.Timeout.Value.Humanize(precision: 3, maxUnit: Humanizer.Localisation.TimeUnit.Hour, minUnit: Humanizer.Localisation.TimeUnit.Second)}.");
        }

        /// <summary>
        /// The amazon s3 compatible storage server timeout range with also accepting null for the timeout being disabled.
        /// </summary>
        /// <typeparam name="T">The storage server.</typeparam>
        /// <param name="ruleBuilder">The rule builder.</param>
        /// <returns>The rule builder.</returns>
        public static IRuleBuilderOptions<T, TimeSpan?> WithinAmazonS3CompatibleStorageServerTimeoutRangeOrNull<T>(this IRuleBuilder<T, TimeSpan?> ruleBuilder)
        {
            // Same range as above, except that null is also accepted.
            return ruleBuilder.Must(x => x == null || x == TimeSpan.FromMilliseconds(-1) || (x > TimeSpan.Zero && x <= TimeSpan.FromMilliseconds(86399000)));
        }
    }
}
