/*
 * Shared logic for loggers whose subclasses supply only IsEnabled and Log. Every public logging
 * method ends in LogInternal, which returns early when logging is disabled. It then merges the
 * caller's properties with host and request details from GetServerProperties and passes one of the
 * category names "Information", "Warning" or "Error" to Log. Subclasses turn that name into their
 * own level, so a new category here must be handled there too.
 */
namespace LicenseServer.Common.Logging
{
   using System.Collections.Generic;
   using System.Linq;
   using System;

   internal abstract class BaseLogger : ILogger
   {
      protected BaseLogger()
      {
      }

      internal abstract bool IsEnabled();

      internal abstract void Log(string categoryName, string message, IDictionary<string, string> properties);

      /// <summary>
      /// Creates and refreshes a new ServerProperties on each call, so every entry carries the
      /// current host and request; request values are null when no request with a handler is
      /// active.
      /// </summary>
      public static IDictionary<string, string> GetServerProperties()
      {
         IDictionary<string, string> result = new Dictionary<string, string>();

         ServerProperties serverProperties = new ServerProperties();
         serverProperties.Refresh();

         void AddProperty(string propertyName, string propertyValue)
         {
            result.Add(propertyName, propertyValue);
         }

         Dictionary<string, string> properties = new Dictionary<string, string>
            {
               {ServerLoggingPropertyNames.HostName, serverProperties.HostName},
               {ServerLoggingPropertyNames.Ipv4Address, serverProperties.Ipv4Address},
               {ServerLoggingPropertyNames.UserHostAddress, serverProperties.UserHostAddress},
               {ServerLoggingPropertyNames.UserHostName, serverProperties.UserHostName},
               {ServerLoggingPropertyNames.UserAgent, serverProperties.UserAgent},
               {ServerLoggingPropertyNames.RequestUrl, serverProperties.RequestUrl},
               {ServerLoggingPropertyNames.LogonUserIdentityName, serverProperties.LogonUserIdentityName},
               {ServerLoggingPropertyNames.HttpUserName, serverProperties.HttpUserName}
            };

         properties.ToList().ForEach(pair => AddProperty(pair.Key, pair.Value));
         return result;
      }

      public void LogException(Exception ex)
      {
         this.LogException(ex, null);
      }

      /// <summary>
      /// A handled exception is logged as Information and an unhandled one as Error; the text is
      /// ex.ToString(), so the stack trace is included.
      /// </summary>
      public virtual void LogException(Exception ex, IDictionary<string, string> properties, bool isHandled = false)
      {
         string category = "Error";
         if (isHandled)
            category = "Information";
         this.LogInternal(category, ex.ToString(), properties);
      }

      public void LogError(string message)
      {
         this.LogError(message, null);
      }

      public virtual void LogError(string message, IDictionary<string, string> properties)
      {
         this.LogInternal("Error", message, properties);
      }

      /// <summary>
      /// Logs the full exception text, stack trace included, under Warning.
      /// </summary>
      public void LogWarning(Exception ex)
      {
         this.LogWarning(ex.ToString());
      }

      public void LogWarning(string message)
      {
         this.LogWarning(message, null);
      }

      public void LogWarning(string message, IDictionary<string, string> properties)
      {
         this.LogInternal("Warning", message, properties);
      }

      public void LogInfo(string message)
      {
         this.LogInfo(message, null);
      }

      public void LogInfo(string message, IDictionary<string, string> properties)
      {
         this.LogInternal("Information", message, properties);
      }

      /// <summary>
      /// The caller's dictionary is left unchanged, because the merge builds a new one.
      /// </summary>
      private void LogInternal(string categoryName, string message, IDictionary<string, string> properties)
      {
         if (!this.IsEnabled()) return;

         IDictionary<string, string> props = new Dictionary<string, string>();

         if (properties != null) props = properties;

         // Union drops only pairs that are fully identical. A caller key equal to a server key but
         // with a different value leaves two pairs with one key, and ToDictionary then throws
         // ArgumentException.
         props = props.Union(BaseLogger.GetServerProperties()).ToDictionary(x => x.Key, x => x.Value);

         this.Log(categoryName, message, props);
      }
   }
}
