/*
 * Exception with no message or data, identified by its type alone.
 */
using System;

namespace ManagementServer.Service.Library.Exceptions
{
    public class BackupClientServiceIsOfflineException : Exception
    {
        public BackupClientServiceIsOfflineException()
        {

        }
    }
}
