/*
 * Says a storage server wasn't found; unlike the other lookup failures it carries no id.
 */
using System;

namespace ManagementServer.Service.BLL.Exceptions
{
    public class StorageServerNotFoundException : Exception
    {
        public StorageServerNotFoundException() : base("A storage server could not be found.")
        {
        }
    }
}
