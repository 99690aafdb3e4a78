/*
 * Signals that the named application setting has an unusable value, and the message carries the
 * setting's name.
 */
using System;

namespace ManagementServer.Web.Razor.Exceptions
{
    public class InvalidApplicationSettingFormatException : ApplicationException
    {
        public InvalidApplicationSettingFormatException(string settingName) : 
            base($"The application setting '{settingName}' has an invalid value.") { }
    }
}
