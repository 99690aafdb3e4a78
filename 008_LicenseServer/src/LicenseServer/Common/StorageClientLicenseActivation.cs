/*
 * Feature set of a storage client activation, shaped by XmlSerializer's ShouldSerialize pattern.
 * For each property with a matching ShouldSerializeX method, the element is written only when that
 * method returns true. MajorVersion and MinorVersion are never written, but they decide which
 * newer feature flags appear, so both must be set before the object is serialized. ExpirationDate
 * appears only when it has a value.
 */
namespace LicenseServer.Common
{
   public class StorageClientLicenseActivation
   {
      public int OEMId { get; set; }
      public int LicenseType { get; set; }
      public bool Copy { get; set; }
      public bool Backup { get; set; }
      public bool MagneticDisk { get; set; }
      public bool Optical { get; set; }
      public bool Tape { get; set; }
      public bool Internet { get; set; }
      public bool NovaNetWEB { get; set; }
      public bool NetworkDevices { get; set; }
      public bool RemovableDevices { get; set; }
      public bool DisasterRecovery { get; set; }
      public bool VMwarePlugin { get; set; }
      public bool LocalBackup { get; set; }
      public bool Exchange { get; set; }
      public bool SQL { get; set; }
      public bool ServerOS { get; set; }
      public System.Nullable<System.DateTime> ExpirationDate { get; set; }
      public bool ShouldSerializeExpirationDate()
      {
         return ExpirationDate.HasValue;
      }
      public int MajorVersion { get; set; }
      public bool ShouldSerializeMajorVersion()
      {
         return false;
      }
      public int MinorVersion { get; set; }
      public bool ShouldSerializeMinorVersion()
      {
         return false;
      }
      public bool VirtualMachineReplication { get; set; }
      public bool ShouldSerializeVirtualMachineReplication()
      {
         // Written from major version 15 on; version 14 or below omits it.
         return MajorVersion >= 15;
      }
      public bool VirtualMachineSingleFileRestore { get; set; }
      public bool ShouldSerializeVirtualMachineSingleFileRestore()
      {
         return MajorVersion >= 15;
      }
      public bool ExchangeSingleMailboxRestore { get; set; }
      public bool ShouldSerializeExchangeSingleMailboxRestore()
      {
         // Mailbox restore and its mailbox count are both written only from major version 16 on.
         return this.MajorVersion >= 16;
      }
      public int ExchangeSingleMailboxRestoreNumberOfMailboxes { get; set; }
      public bool ShouldSerializeExchangeSingleMailboxRestoreNumberOfMailboxes()
      {
         return MajorVersion >= 16;
      }

      public bool DisableUsageTracking { get; set; }
      public bool ShouldSerializeDisableUsageTracking()
      {
         // Written from version 16.1 on: 15.9 and 16.0 omit it, while 16.1 and 17.0 write it.
         if (MajorVersion > 16) return true;
         if (MajorVersion < 16) return false;
         if (MinorVersion < 1) return false;
         return true;
      }
      public bool Subscription { get; set; }
      public bool ShouldSerializeSubscription()
      {
         // Written from version 17.2 on: 17.1 omits it, while 17.2 and 18.0 write it.
         if (MajorVersion > 17) return true;
         if (MajorVersion < 17) return false;
         if (MinorVersion < 2) return false;
         return true;
      }
   }
}
