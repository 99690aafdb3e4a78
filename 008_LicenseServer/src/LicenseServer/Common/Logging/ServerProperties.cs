/*
 * Snapshot of host and current HTTP request details for log entries; it holds nothing until
 * Refresh fills it. Host name and IPv4 address come from NetworkAddress on every refresh.
 */
namespace LicenseServer.Common.Logging
{
   using System.Web;

   class ServerProperties
   {
      public string HostName { get; set; }
      public string Ipv4Address { get; set; }
      public string UserHostAddress { get; set; }
      public string UserHostName { get; set; }
      public string UserAgent { get; set; }
      public string RequestUrl { get; set; }
      public string LogonUserIdentityName { get; set; }
      public string HttpUserName { get; set; }

      public void Refresh()
      {
         this.HostName = NetworkAddress.GetHostName();
         this.Ipv4Address = NetworkAddress.GetIPAddress(this.HostName);

         // Request fields are read only inside a request that has a handler, and stay null
         // otherwise. A missing user agent becomes an empty string.
         if (HttpContext.Current != null && HttpContext.Current.Handler != null)
         {
            this.UserHostAddress = HttpContext.Current.Request.UserHostAddress;
            this.UserHostName = HttpContext.Current.Request.UserHostName;
            this.UserAgent = HttpContext.Current.Request.UserAgent ?? string.Empty;
            this.RequestUrl = HttpContext.Current.Request.Url.ToString();
            this.LogonUserIdentityName = HttpContext.Current.Request.LogonUserIdentity.Name;

            // The user name is recorded only for an authenticated user.
            if (HttpContext.Current.User.Identity.IsAuthenticated)
            {
               this.HttpUserName = HttpContext.Current.User.Identity.Name;
            }
         }
      }
   }
}
