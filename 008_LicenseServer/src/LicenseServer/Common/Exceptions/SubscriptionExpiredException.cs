/*
 * Exception signalling an expired subscription, serializable and carrying its own fixed HResult.
 */
using System;

namespace LicenseServer.Common.Exceptions
{
   [Serializable]
   public class SubscriptionExpiredException : ApplicationException
   {
      public SubscriptionExpiredException(string message)
         : base(message)
      {
         HResult = -2147220727;
      }
   }
}
