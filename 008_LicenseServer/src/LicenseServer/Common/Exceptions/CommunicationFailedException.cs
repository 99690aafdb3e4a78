/*
 * Exception for a failed communication that keeps the underlying cause and exposes its fixed
 * HResult as ErrorCode.
 */
using System;

namespace LicenseServer.Common.Exceptions
{
   public class CommunicationFailedException : ApplicationException
   {
      public CommunicationFailedException(string message, Exception innerException)
         : base(message, innerException)
      {
         HResult = -2147220730;
      }

      public int ErrorCode { get { return HResult; } }
   }
}
