/*
 * Exception whose Data values hold the error messages reported by the server, read back as a list
 * of strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ManagementServer.ApplicationUpdateServerClient
{
    public class ApiException : Exception
    {
        public ApiException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Keys are dropped, and every value must be a string or Cast will throw.
        /// </summary>
        public IEnumerable<string> Errors => Data.Values.Cast<string>().ToList();
    }
}
