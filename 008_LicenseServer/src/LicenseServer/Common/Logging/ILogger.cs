namespace LicenseServer.Common.Logging
{
   using System;
   using System.Collections.Generic;

   /// <summary>
   /// The licence server's logging calls; properties are extra name/value pairs written with the entry.
   /// </summary>
   internal interface ILogger
   {
      void LogException(Exception ex);
      void LogException(Exception ex, IDictionary<string, string> properties, bool isHandled = false);
      void LogError(string message);
      void LogError(string message, IDictionary<string, string> properties);
      void LogWarning(Exception ex);
      void LogWarning(string message);
      void LogWarning(string message, IDictionary<string, string> properties);
      void LogInfo(string message);
      void LogInfo(string message, IDictionary<string, string> properties);
   }
}
