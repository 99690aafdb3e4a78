using ManagementServer.Common.Validation;
using ManagementServer.Service.BLL.Models.Agent.Devices;
using FluentValidation;

namespace ManagementServer.Service.BLL.Validation.Agents.Devices
{
    #region LocalDeviceBaseValidator
    /// <summary>
    /// Проверка всех полей, кроме credentials и ключа
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class LocalDeviceBaseValidator<T> : AbstractValidator<T> where T : AgentLocalDevice
    {
        /// <summary>
        /// Runs only the common name check, leaving out credentials, path and key, for callers that
        /// need no more than that.
        /// </summary>
        public LocalDeviceBaseValidator()
        {
            //Устанавливаем послеловательность
            CascadeMode = CascadeMode.StopOnFirstFailure;

            //общие проверки
            Include(new DeviceValidator<T>());
        }
    }
    #endregion

    #region LocalDeviceValidator
    /// <summary>
    /// Полная проверка
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class LocalDeviceValidator<T> : LocalDeviceBaseValidator<T> where T : AgentLocalDevice
    {
        /// <summary>
        /// Each credential field is optional and is checked only when non-empty. The path is always
        /// required. validationEncryptionKey turns on the key length check.
        /// </summary>
        public LocalDeviceValidator(bool validationEncryptionKey)
        {
            //Domain может быть пустым (если считать, что мы логиним как пользователя из ActiveDirectory)
            When(x => !string.IsNullOrEmpty(x.Domain), () =>
            {
                // An empty domain passes, for example when signing in as an Active Directory
                // account.
                RuleFor(x => x.Domain).Length(1, 64);
            });

            //Можно не указывать, если просто думать ради будующего
            When(x => !string.IsNullOrEmpty(x.UserName), () =>
            {
                // Stop keeps the user-name format check from running on values that already fail
                // the length limit.
                RuleFor(x => x.UserName).Cascade(CascadeMode.Stop)
                                        .NotEmpty()
                                        .Length(1, 256)                                        
                                        .IsValidUserNameForLocalDevice();                                        
            });

            //Можно не указывать, если это задел
            When(x => !string.IsNullOrEmpty(x.Password), () =>
            {
                // A password that is given must be 10 to 1048 characters long.
                RuleFor(x => x.Password).Length(10, 1048); //1048 - максимальное ограничение для сетевой папки
            });

            //проверка на UNC и локальный путь
            RuleFor(x => x.Path)
                .Cascade(CascadeMode.Stop)
                .NotEmpty()
                .Length(1, 1024)
                .IsValidWindowsOrNetworkPath();

            //ключ шифрования
            if(validationEncryptionKey)
            {
                // An empty key passes; a given key must be 10 to 30 characters.
                When(x => !string.IsNullOrEmpty(x.EncryptionKey), () =>
                {
                    RuleFor(x => x.EncryptionKey).Length(10, 30);
                });
            }
        }
    }
    #endregion
}
