/*
 * Copies properties between objects with ValueInjecter. Each source property is paired with the
 * target property of the same name, or with a shorter name from a fixed rename table. Types are
 * never compared, so every pair that resolves by name goes to SetValue. SetValue converts the
 * quota, action, status and restore-window values through the helper classes and copies all other
 * values unchanged. Names passed to the constructor go to LoopInjection, which skips those source
 * properties.
 */
namespace ManagementServer.Service.BLL.Mapping.Injections
{
    using System;
    using System.Reflection;
    using ManagementServer.Common;
    using Helpers;
    using Omu.ValueInjecter;
    using Omu.ValueInjecter.Injections;

    public class CloudStorageAccountInjection : LoopInjection
    {
        public CloudStorageAccountInjection(String[] ignoredProperties)
            : base(ignoredProperties)
        {
        }

        /// <summary>
        /// Returning true accepts every name-matched pair whatever its types. A pair the switch in
        /// SetValue does not convert is assigned directly, so its types must be
        /// assignment-compatible or the reflection call fails at runtime.
        /// </summary>
        protected override Boolean MatchTypes(Type source, Type target)
        {
            return true;
        }

        protected override String GetTargetProp(String sourceName) 
        {
            // Renames long source names to shorter target names; for example, QuotaInMegabytes is
            // written to QuotaMegs. Any name not listed falls back to the base, which looks up the
            // same name on the target.
            switch (sourceName)
            {
                case "NumberOfComputers":
                    return "NumComputers";
                case "MultipleComputersAllowed":
                    return "MultCompAllowed";
                case "QuotaInMegabytes":
                    return "QuotaMegs";
                case "RestoreWindowLength":
                    return "PrevRestoreWindowLen";
                case "RestoreWindowType":
                    return "PrevRestoreWindowType";
                case "MultipleStorageEnabled":
                    return "MultStorageEnabled";
                case "UserDataDirectory":
                    return "UserDataDir";
                default:
                    return base.GetTargetProp(sourceName);
            }
        }

        protected override void SetValue(Object source, Object target, PropertyInfo sp, PropertyInfo tp)
        {
            // Switches on the source name, not the target name, so RestoreWindowType is still
            // converted here even though GetTargetProp sends it to PrevRestoreWindowType.
            switch (sp.Name)
            {
                case "QuotaSetting":
                    var cloudStorageAccountQuotaSetting = QuotaSettingHelper.GetQuotaSetting((QuotaSetting)sp.GetValue(source));
                    tp.SetValue(target, cloudStorageAccountQuotaSetting);
                    break;
                case "NearQuotaAction":
                // All three quota action properties share one conversion through
                // QuotaActionHelper.
                case "OverQuotaAction":
                case "AtQuotaAction":
                    var cloudStorageAccountQuotaAction = QuotaActionHelper.GetQuotaAction((QuotaAction)sp.GetValue(source));
                    tp.SetValue(target, cloudStorageAccountQuotaAction);
                    break;
                case "AccountStatus":
                    var cloudStorageAccountAccountStatus = AccountStatusHelper.GetAccountStatus((AccountStatus)sp.GetValue(source));
                    tp.SetValue(target, cloudStorageAccountAccountStatus);
                    break;
                case "LicenseStatus":
                    var cloudStorageAccountLicenseStatus = LicenseStatusHelper.GetLicenseStatus((LicenseStatus)sp.GetValue(source));
                    tp.SetValue(target, cloudStorageAccountLicenseStatus);
                    break;
                case "RestoreWindowType":
                    var cloudStorageAccountRestoreWindowType = RestoreWindowHelper.GetRestoreWindowType((RestoreWindowType)sp.GetValue(source));
                    tp.SetValue(target, cloudStorageAccountRestoreWindowType);
                    break;
                default:
                    base.SetValue(source, target, sp, tp);
                    break;
            }
        }
        
    }
}
