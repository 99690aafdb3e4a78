/*
 * Signals a missing cloud storage account with a fixed message only.
 */
using System;

namespace ManagementServer.Service.BLL.Exceptions
{
    public class CloudStorageAccountNotFoundException : Exception
    {
        public CloudStorageAccountNotFoundException() : base("A cloud storage account could not be found.")
        {
        }
    }
}
