namespace LicenseServer.Common
{
   using LicenseServer.Web.Services.LicenseRegistration;

   /// <summary>
   /// The licence an activation key must match: its key and its product.
   /// </summary>
   public interface ILicenseInformation
   {
      string LicenseKey { get; }
      Product Product { get; }
   }
}
