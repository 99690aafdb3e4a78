/*
 * Signals a missing cloud storage account computer with a fixed message and no other data.
 */
using System;

namespace ManagementServer.Service.BLL.Exceptions
{
    public class CloudStorageAccountComputerNotFoundException : Exception
    {
        public CloudStorageAccountComputerNotFoundException() : base("A cloud storage account computer could not be found.")
        {
        }
    }
}
