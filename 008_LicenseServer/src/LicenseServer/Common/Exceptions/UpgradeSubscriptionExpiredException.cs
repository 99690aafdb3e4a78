/*
 * Exception signalling an expired upgrade subscription, serializable and carrying its own fixed
 * HResult value.
 */
using System;

namespace LicenseServer.Common.Exceptions
{
   [Serializable]
   public class UpgradeSubscriptionExpiredException : ApplicationException
   {
      public UpgradeSubscriptionExpiredException(string message)
         : base(message)
      {
         HResult = -2147220731;
      }
   }
}
