using System;
using System.Configuration;

namespace LicenseServer.Common
{
   /// <summary>
   /// Where the licence server is: the appSettings value "LicenseServerUri" when set.
   /// </summary>
   public static class LicenseService
   {
      public static Uri Uri { get; set; } = new Uri(ConfigurationManager.AppSettings["LicenseServerUri"] ?? "https://ls.licensing.example/LicenseServer");
   }
}
