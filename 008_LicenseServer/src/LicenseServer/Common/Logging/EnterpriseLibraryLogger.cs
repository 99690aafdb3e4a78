/*
 * Writes log entries through the Enterprise Library Logging block, and only when that block
 * reports logging as enabled. Log maps the category name to a TraceEventType and throws
 * NotImplementedException for any other name. It then copies the string properties into an object
 * dictionary for the LogEntry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace LicenseServer.Common.Logging
{
   class EnterpriseLibraryLogger : BaseLogger
   {
      internal override bool IsEnabled()
      {
         return Microsoft.Practices.EnterpriseLibrary.Logging.Logger.IsLoggingEnabled();
      }

      internal override void Log(string categoryName, string message, IDictionary<string, string> properties)
      {
         TraceEventType eventType;
         switch (categoryName)
         {
            case "Information":
               eventType = TraceEventType.Information;
               break;
            case "Warning":
               eventType = TraceEventType.Warning;
               break;
            case "Error":
               eventType = TraceEventType.Error;
               break;
            default:
               throw new NotImplementedException(categoryName);
         }

         IDictionary<string, object> dictionary = properties.ToDictionary(pair => pair.Key, pair => (object)pair.Value);

         // Priority 0, event id 100 and the title "License Server" are the same for every entry;
         // only the message, category, severity and properties vary.
         LogEntry entry = new LogEntry(message, categoryName, 0, 100, eventType, "License Server", dictionary);
         Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(entry);
      }
   }
}
