/*
 * Exception signalling a disabled license key, serializable and tagged with its own fixed HResult.
 */
using System;

namespace LicenseServer.Common.Exceptions
{
   [Serializable]
   public class LicenseKeyDisabledException : ApplicationException
   {
      public LicenseKeyDisabledException(string message)
         : base(message)
      {
         HResult = -2147220732;
      }
   }
}
