// Stands in for Microsoft.Practices.ServiceLocation (Common Service Locator 1.x), as Enterprise Library 5 uses it.
using System;

namespace Microsoft.Practices.ServiceLocation
{
    /// <summary>Thrown when the container cannot build an instance of the requested type.</summary>
    public class ActivationException : Exception
    {
        public ActivationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
