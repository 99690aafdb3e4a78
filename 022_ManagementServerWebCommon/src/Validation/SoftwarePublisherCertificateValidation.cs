/*
 * Adds one FluentValidation entry point that checks an uploaded publisher certificate file through
 * a chain of rules: its size, a .pfx name, a valid chain, digital-signature key usage and an
 * included private key. The last three each read the file bytes and open them as a certificate,
 * using a password that a caller-supplied selector takes from the root object. Each of those three
 * is skipped when that password is longer than 256 characters. They report through a DynamicError
 * placeholder, so the exact reason, such as a chain status or a loading error, reaches the
 * message.
 */
using FluentValidation;
using Humanizer;
using ManagementServer.Web.Common.Models.Groups;
using ManagementServer.Web.Common.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using static FluentValidation.DefaultValidatorOptions;
using static FluentValidation.DefaultValidatorExtensions;

namespace ManagementServer.Web.Common.Validation
{
    public static class SoftwarePublisherCertificateValidation
    {
        /// <summary>
        /// Meant for a rule on the certificate file property; passwordSelector must read the
        /// matching password from the same root object, because each certificate check calls it
        /// again.
        /// </summary>
        public static IRuleBuilderOptions<T, ISoftwarePublisherCertificateFile> ValidateSoftwarePublisherCertificate<T>(this IRuleBuilder<T, ISoftwarePublisherCertificateFile> ruleBuilder, Func<T, string> passwordSelector)
        {
            // Each When with ApplyConditionTo.CurrentValidator guards only the validator just
            // before it, so the size and extension rules run whatever the password is, while each
            // certificate check needs its own condition.
            return ruleBuilder
                .ValidateSoftwarePublisherCertificateFileSize()
                .ValidateSoftwarePublisherCertificateFileExtension()
                .ValidSoftwarePublisherCertificateChain(passwordSelector)
                .When(x => ValidSoftwarePublisherCertificatePassword(x, passwordSelector), ApplyConditionTo.CurrentValidator)
                .SoftwarePublisherCertificateCanBeUsedToDigitallySignFiles(passwordSelector)
                .When(x => ValidSoftwarePublisherCertificatePassword(x, passwordSelector), ApplyConditionTo.CurrentValidator)
                .SoftwarePublisherCertificateContainsPrivateKey(passwordSelector)
                .When(x => ValidSoftwarePublisherCertificatePassword(x, passwordSelector), ApplyConditionTo.CurrentValidator);
        }

        #region Checks software publisher certificate password.
        /// <summary>
        /// Gate for the certificate checks: a null password passes, as does any password up to 256
        /// characters; with a 300-character password the three checks are skipped rather than
        /// failed.
        /// </summary>
        private static bool ValidSoftwarePublisherCertificatePassword<T>(T rootObject, Func<T, string> passwordSelector)
        {
            var password = passwordSelector(rootObject);
            return password == null || password.Length <= 256;
        }
        #endregion

        #region Checks software publisher certificate file size.
        private static IRuleBuilderOptions<T, ISoftwarePublisherCertificateFile> ValidateSoftwarePublisherCertificateFileSize<T>(this IRuleBuilder<T, ISoftwarePublisherCertificateFile> ruleBuilder)
        {
            return ruleBuilder
                .Must((rootObject, value, context) =>
                {
                    // Humanizer counts a megabyte as 1024 × 1024 bytes, so the limit is 15,728,640
                    // bytes, and a file of exactly that size still passes.
                    var limit = 15.Megabytes().Bytes;
                    return value.SizeInBytes <= limit;
                })
                .WithMessage(SharedResources.SoftwarePublisherCertificateFileSizeValidationMessage);
        }
        #endregion

        #region Checks software publisher certificate file extension.
        private static IRuleBuilderOptions<T, ISoftwarePublisherCertificateFile> ValidateSoftwarePublisherCertificateFileExtension<T>(this IRuleBuilder<T, ISoftwarePublisherCertificateFile> ruleBuilder)
        {
            return ruleBuilder
                .Must((rootObject, value, context) => value.Name.EndsWith(".pfx"))
                .WithMessage(SharedResources.SoftwarePublisherCertificateFileExtensionValidationMessage);
        }
        #endregion

        #region Checks software publisher certificate chain
        private static IRuleBuilderOptions<T, ISoftwarePublisherCertificateFile> ValidSoftwarePublisherCertificateChain<T>(this IRuleBuilder<T, ISoftwarePublisherCertificateFile> ruleBuilder, Func<T, string> passwordSelector)
        {
            return ruleBuilder
                .MustAsync(async (rootObject, value, context, cancellationToken) =>
                {
                    var password = passwordSelector(rootObject);
                    // Each of the three certificate checks calls this itself, so the contents are
                    // requested once per check.
                    var contents = await value.GetContentsAsByteArrayAsync(cancellationToken);
                    try
                    {
                        using (var certificate = new X509Certificate2(contents, password))
                        using (var chain = new X509Chain())
                        {
                            // Validity is judged as of the current UTC time, so an expired
                            // certificate shows up as a status on its element.
                            chain.ChainPolicy.VerificationTime = DateTime.UtcNow;

                            // The bool that Build returns is not used; the verdict comes only from
                            // the element statuses walked below.
                            chain.Build(certificate);

                            // Elements run from the certificate itself at depth 0 up toward the
                            // root, and the first element that carries any status ends the check.
                            for (int i = 0; i < chain.ChainElements.Count; i++)
                            {
                                var chainElement = chain.ChainElements[i];
                                if (chainElement.ChainElementStatus.Length == 0)
                                {
                                    continue;
                                }
                                // For example, a problem at depth 1 gives a first line "Error at
                                // depth 1: " plus that certificate's subject, followed by one line
                                // for each of its statuses.
                                var exceptionMessages = new List<string> { $"Error at depth {i}: {chainElement.Certificate.Subject}" };
                                foreach (var status in chainElement.ChainElementStatus)
                                {
                                    exceptionMessages.Add($"[{status.Status}] {status.StatusInformation}");
                                }
                                // The lines are joined with newlines into the DynamicError
                                // argument, which the "{DynamicError}" message below displays.
                                context.MessageFormatter.AppendArgument("DynamicError", string.Join(Environment.NewLine, exceptionMessages));
                                return false;
                            }
                            return true;
                        }
                    }
                    catch (CryptographicException exception)
                    {
                        // A wrong password or unreadable data makes building the certificate throw
                        // CryptographicException; its message becomes the error and the rule
                        // fails. Other exception types are not caught here.
                        context.MessageFormatter.AppendArgument("DynamicError", exception.Message);
                    }
                    // Reached only after a CryptographicException, whose message is already set.
                    return false;
                })
                .WithMessage("{DynamicError}");
        }
        #endregion

        #region Checks that certificate can be used for digitally signing things.
        private static IRuleBuilderOptions<T, ISoftwarePublisherCertificateFile> SoftwarePublisherCertificateCanBeUsedToDigitallySignFiles<T>(this IRuleBuilder<T, ISoftwarePublisherCertificateFile> ruleBuilder, Func<T, string> passwordSelector)
        {
            return ruleBuilder
                .MustAsync(async (rootObject, value, context, cancellationToken) =>
                {
                    var password = passwordSelector(rootObject);
                    var contents = await value.GetContentsAsByteArrayAsync(cancellationToken);
                    try
                    {
                        using var certificate = new X509Certificate2(contents, password);
                        // Passes only when some key usage extension includes the DigitalSignature
                        // flag; a certificate with no key usage extension fails, since Any over an
                        // empty sequence is false.
                        if (!certificate.Extensions.OfType<X509KeyUsageExtension>().Any(x => (x.KeyUsages & X509KeyUsageFlags.DigitalSignature) == X509KeyUsageFlags.DigitalSignature))
                        {
                            context.MessageFormatter.AppendArgument("DynamicError", "The certificate file must be usable to digitally sign files.");
                            return false;
                        }
                        return true;
                    }
                    catch (CryptographicException exception)
                    {
                        context.MessageFormatter.AppendArgument("DynamicError", exception.Message);
                    }
                    return false;
                })
                .WithMessage("{DynamicError}");
        }
        #endregion

        #region Checks that software publisher certificate contains private key.
        private static IRuleBuilderOptions<T, ISoftwarePublisherCertificateFile> SoftwarePublisherCertificateContainsPrivateKey<T>(this IRuleBuilder<T, ISoftwarePublisherCertificateFile> ruleBuilder, Func<T, string> passwordSelector)
        {
            return ruleBuilder
                .MustAsync(async (rootObject, value, context, cancellationToken) =>
                {
                    var password = passwordSelector(rootObject);
                    var contents = await value.GetContentsAsByteArrayAsync(cancellationToken);
                    try
                    {
                        using (var certificate = new X509Certificate2(contents, password))
                        {
                            // A PFX that holds only the certificate, without its key, loads fine
                            // but fails here.
                            if (!certificate.HasPrivateKey)
                            {
                                context.MessageFormatter.AppendArgument("DynamicError", "The certificate file must include the private key.");
                                return false;
                            }
                            return true;
                        }
                    }
                    catch (CryptographicException exception)
                    {
                        context.MessageFormatter.AppendArgument("DynamicError", exception.Message);
                    }
                    return false;
                })
                .WithMessage("{DynamicError}");
        }
        #endregion
    }
}
