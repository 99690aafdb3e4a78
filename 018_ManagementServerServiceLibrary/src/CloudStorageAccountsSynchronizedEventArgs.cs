/*
 * Carries the license keys of the cloud storage accounts that one synchronization pass updated.
 */
using System;
using System.Collections.Generic;

namespace ManagementServer.Service.Library
{
    public class CloudStorageAccountsSynchronizedEventArgs : EventArgs
    {
        public IEnumerable<string> LicenseKeys { get; set; }
    }
}
