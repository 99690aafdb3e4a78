/*
 * Storage server license made of a license type string holding one of the
 * StorageServerLicenseTypes values, a seat count, and an expiration date that is written to XML
 * only when set.
 */
namespace LicenseServer.Common
{
   public class StorageServerLicenseActivation
   {
      public string LicenseType { get; set; }
      public int NumberOfSeats { get; set; }
      public System.Nullable<System.DateTime> ExpirationDate { get; set; }
      public bool ShouldSerializeExpirationDate()
      {
         return ExpirationDate.HasValue;
      }
   }

   class StorageServerLicenseTypes
   {
      public const string PerSeat = "Per Seat";
      public const string PerTime = "Per Time";
      public const string Unlimited = "Unlimited";
   }
}
