/*
 * Thrown when the activation's license key differs from the local one; the message carries the
 * local key.
 */
using System;

namespace LicenseServer.Common.Exceptions
{
   [Serializable]
   public class LicenseKeyNotFoundException : ApplicationException
   {
      public LicenseKeyNotFoundException(string message)
         : base(message)
      {
         HResult = -2147220733;
      }
   }
}
