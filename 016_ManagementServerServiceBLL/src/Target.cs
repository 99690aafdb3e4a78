namespace ManagementServer.Service.BLL
{
    /// <summary>
    /// Where a replication or virtual machine job writes to, as its job log tells.
    /// </summary>
    public class Target
    {
        public string DataCenter { get; set; }

        public string DataStore { get; set; }

        public string Folder { get; set; }

        public string ServerName { get; set; }

        public int NumberOfSnapshotsKept { get; set; }

        public string Type { get; set; }

        public string VirtualMachineName { get; set; }
    }
}
