/*
 * Adapter that sends BaseLogger entries to an NLog logger supplied by the caller. The LogException
 * and LogError overrides only call the base versions, so the category choice and the property
 * merge stay in BaseLogger. Log maps "Information", "Warning" and "Error" to NLog's Info, Warn and
 * Error levels and throws NotImplementedException for any other name.
 */
using System;
using System.Collections.Generic;
using NLog;

namespace LicenseServer.Common.Logging
{
   class Logger: BaseLogger
   {
      readonly NLog.ILogger nLogLoggerInstance;

      public Logger(NLog.ILogger nLogLoggerInstance)
      {
         this.nLogLoggerInstance = nLogLoggerInstance;
      }

      public override void LogException(Exception ex, IDictionary<string, string> properties, bool isHandled = false)
      {
         base.LogException(ex, properties, isHandled);
      }

      public override void LogError(string message, IDictionary<string, string> properties)
      {
         base.LogError(message, properties);
      }

      /// <summary>
      /// An instance built with a null logger drops every entry, because LogInternal stops at this
      /// check.
      /// </summary>
      internal override bool IsEnabled()
      {
         return (this.nLogLoggerInstance != null);
      }

      /// <summary>
      /// The merged properties are passed with the message to the ILoggerBase.Log call made through
      /// the cast.
      /// </summary>
      internal override void Log(string categoryName, string message, IDictionary<string, string> properties)
      {
         LogLevel logLevel;
         switch (categoryName)
         {
            case "Information":
               logLevel = LogLevel.Info;
               break;
            case "Warning":
               logLevel = LogLevel.Warn;
               break;
            case "Error":
               logLevel = LogLevel.Error;
               break;
            default:
               throw new NotImplementedException(categoryName);
         }

         ((ILoggerBase)this.nLogLoggerInstance).Log(logLevel, message, properties);
      }
   }
}
