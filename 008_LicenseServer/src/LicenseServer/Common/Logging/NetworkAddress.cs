namespace LicenseServer.Common.Logging
{
   using System.Linq;
   using System.Net;
   using System.Net.Sockets;

   /// <summary>
   /// This host's name and IPv4 address, logged with every entry.
   /// </summary>
   internal static class NetworkAddress
   {
      public static string GetHostName()
      {
         return Dns.GetHostName();
      }

      public static string GetIPAddress(string hostName)
      {
         IPAddress address = Dns.GetHostAddresses(hostName).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
         return address == null ? string.Empty : address.ToString();
      }
   }
}
