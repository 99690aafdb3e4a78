using System;

namespace ManagementServer.Web.Exceptions
{
    /// <summary>
    /// Ends a request with the given HTTP status code; Startup maps it to a problem details response of that
    /// status.
    /// </summary>
    public class StatusCodeException : Exception
    {
        public StatusCodeException(int statusCode) : base($"The request ended with status code {statusCode}.")
        {
            StatusCode = statusCode;
        }

        protected StatusCodeException(int statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }
}
