/*
 * Exception type with no message or data of its own.
 */
using System;

namespace ManagementServer.Services.BLL.Exceptions
{
    public class UnauthorizedGroupAccessException : Exception
    {
        public UnauthorizedGroupAccessException()
        {
        }
    }
}
