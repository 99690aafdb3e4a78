/*
 * Exception for when the script name returned for a restore job differs from the expected one;
 * both names are kept as properties and put in the message.
 */
using System;

namespace ManagementServer.Agent.Service.Client.Exceptions
{
    public class RestoreJobIdMismatchException : Exception
    {
        public string ExpectedScriptName { get; set; }
        public string ReturnedScriptName { get; set; }

        public RestoreJobIdMismatchException(
            string expectedScriptName,
            string returnedScriptName)
            : base(string.Format("Restore job id determination mismatch, expected {0}, found {1}",
                expectedScriptName, returnedScriptName))
        {
            ExpectedScriptName = expectedScriptName;
            ReturnedScriptName = returnedScriptName;
        }
    }
}
