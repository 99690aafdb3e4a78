/*
 * Thrown when an activation's hardware key does not match this machine; the message holds the
 * machine id.
 */
using System;

namespace LicenseServer.Common.Exceptions
{
   public class InvalidMachineException : ApplicationException
   {
      public InvalidMachineException(string message)
         : base(message)
      {
         HResult = -2147220735;
      }
   }
}
