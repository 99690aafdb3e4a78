using System;

namespace ManagementServer.LicenseServerClient.LicenseServerApi
{
    /// <summary>
    /// The licence server answered with a status code the call does not take.
    /// </summary>
    public class ApiException : Exception
    {
        public ApiException(string message, int statusCode, string response)
            : base(message + "\n\nStatus: " + statusCode + "\nResponse: \n" + response)
        {
            StatusCode = statusCode;
            Response = response;
        }

        public int StatusCode { get; private set; }

        public string Response { get; private set; }
    }
}
