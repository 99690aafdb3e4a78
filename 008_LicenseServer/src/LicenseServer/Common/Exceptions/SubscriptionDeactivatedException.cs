/*
 * Exception signalling a deactivated subscription, serializable and carrying its own fixed
 * HResult.
 */
using System;

namespace LicenseServer.Common.Exceptions
{
   [Serializable]
   public class SubscriptionDeactivatedException : ApplicationException
   {
      public SubscriptionDeactivatedException(string message)
         : base(message)
      {
         HResult = -2147220726;
      }
   }
}
