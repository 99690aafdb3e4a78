/*
 * Thrown when an activation key cannot be decrypted or read; it wraps the cause and exposes its
 * fixed HResult through ErrorCode.
 */
using System;

namespace LicenseServer.Common.Exceptions
{
   public class InvalidActivationKeyException : ApplicationException
   {
      public InvalidActivationKeyException(string message, Exception innerException)
         : base(message, innerException)
      {
         HResult = -2147220729;
      }

      public int ErrorCode { get { return HResult; } }
   }
}
