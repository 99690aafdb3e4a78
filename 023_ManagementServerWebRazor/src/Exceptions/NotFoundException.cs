/*
 * Common base for lookup failures that passes its message straight to ApplicationException.
 */
using System;

namespace ManagementServer.Web.Razor.Exceptions
{
    internal class NotFoundException : ApplicationException
    {
        public NotFoundException(string message) : base(message) { }
    }
}
