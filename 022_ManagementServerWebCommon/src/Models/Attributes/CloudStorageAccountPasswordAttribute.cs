/*
 * Validates a cloud storage account password by reading the account id from a sibling property on
 * the object being validated. It then asks the cloud storage account service whether the current
 * user, the account and the password match. The id property is named by a string given to the
 * constructor, so the id and the password must be on the same model.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using ManagementServer.Services.BLL.Services;
using ManagementServer.Web.Common.Providers;

namespace ManagementServer.Web.Common.Models.Attributes
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
    public class CloudStorageAccountPasswordAttribute : ValidationAttribute
    {
        /// <summary>
        /// Name of the property on the validated object that holds the account id, looked up by
        /// reflection when validating.
        /// </summary>
        private readonly string cloudStorageAccountIdPropertyName;

        public CloudStorageAccountPasswordAttribute(string cloudStorageAccountIdPropertyName)
        {
            this.cloudStorageAccountIdPropertyName = cloudStorageAccountIdPropertyName;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // A null password fails at once with the configured error message, before any lookup
            // or service call.
            if (value == null)
            {
                return new ValidationResult(ErrorMessage);
            }

            // Only the declared type of the object being validated is searched, so a mistyped
            // property name produces the error below and not an exception.
            var cloudStorageAccountIdValue = validationContext.ObjectType.GetProperty(cloudStorageAccountIdPropertyName);
            if (cloudStorageAccountIdValue == null)
            {
                return new ValidationResult($@"Could not find a property named {cloudStorageAccountIdPropertyName}");
            }

            // The id is turned into text and then parsed, so the property may hold a long or any
            // value whose text is a number.
            var cloudStorageAccountId = long.Parse(cloudStorageAccountIdValue.GetValue(validationContext.ObjectInstance).ToString());
            var cloudStorageAccountPassword = value.ToString();
            // Both services come from the validation context's service provider, so they must be
            // available there when validation runs.
            var userProvider = (IUserProvider)validationContext.GetService(typeof(IUserProvider));
            var cloudStorageAccountService = (ICloudStorageAccountService)validationContext.GetService(typeof(ICloudStorageAccountService));
            var username = userProvider.GetName();

            if (cloudStorageAccountService.ValidateUser(username, cloudStorageAccountId, cloudStorageAccountPassword))
            {
                return ValidationResult.Success;
            }

            return new ValidationResult(ErrorMessage);
        }
    }
}
