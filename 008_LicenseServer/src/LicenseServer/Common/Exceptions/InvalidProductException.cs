/*
 * Thrown when a product field differs; the message names that field, such as MajorVersion.
 */
using System;

namespace LicenseServer.Common.Exceptions
{
   [Serializable]
   public class InvalidProductException : ApplicationException
   {
      public InvalidProductException(string message)
         : base(message)
      {
         HResult = -2147220734;
      }
   }
}
