/*
 * License key exception with an optional inner cause. The one-argument constructor passes null as
 * the cause, and ErrorCode returns the fixed HResult.
 */
using System;

namespace LicenseServer.Common.Exceptions
{
   public class InvalidLicenseKeyException : ApplicationException
   {
      public InvalidLicenseKeyException(string message)
         : this(message, null)
      {
      }

      public InvalidLicenseKeyException(string message, Exception innerException)
         : base(message, innerException)
      {
         HResult = -2147220728;
      }

      public int ErrorCode { get { return HResult; } }
   }
}
