/*
 * Keys under which BaseLogger stores host and request details in every entry. A caller property
 * using one of these keys with a different value makes the merge fail.
 */
namespace LicenseServer.Common.Logging
{
   class ServerLoggingPropertyNames
   {
      public const string HostName = "hostName";
      public const string Ipv4Address = "ipv4Address";
      public const string UserHostAddress = "UserHostAddress";
      public const string UserHostName = "UserHostName";
      public const string UserAgent = "UserAgent";
      public const string RequestUrl = "RequestUrl";
      public const string LogonUserIdentityName = "LogonUserIdentityName";
      public const string HttpUserName = "HttpUserName";
   }
}
