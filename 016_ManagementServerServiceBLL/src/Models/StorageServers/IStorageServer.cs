/*
 * A storage server's id and runtime Type, plus whether a backup client license key must be
 * entered.
 */
using System;

namespace ManagementServer.Service.BLL.Models.StorageServers
{
    public interface IStorageServer
    {
        Type Type { get; set; }
        long StorageServerId { get; set; }
        bool UserIsRequiredToEnterBackupClientLicenseKey { get; set; }
    }
}
