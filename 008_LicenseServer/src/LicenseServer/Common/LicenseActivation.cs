using System;
using System.Xml.Serialization;

namespace LicenseServer.Common
{
   /// <summary>
   /// What an activation key holds once decrypted: the licence and product it was issued for, the
   /// hardware key of the node, and whether and until when it is enabled.
   /// </summary>
   public class LicenseActivation
   {
      public string LicenseKey { get; set; }
      public string HardwareKey { get; set; }
      public string CompanyFullName { get; set; }
      public string CompanyShortName { get; set; }
      public string ProductName { get; set; }
      public string MajorVersion { get; set; }
      public bool Enabled { get; set; }
      public Nullable<DateTime> ExpirationDate { get; set; }
      public bool ShouldSerializeExpirationDate()
      {
         return ExpirationDate.HasValue;
      }
      public StorageClientLicenseActivation StorageClientLicenseActivation { get; set; }
   }
}
