namespace ManagementServer.Service.Client.ManagementService
{
    /// <summary>
    /// The job history row a job_log belongs to (contract job_history of ManagementServer.Database.Model);
    /// its members travel as extension data.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "job_history", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Database.Model")]
    public partial class job_history : object, System.Runtime.Serialization.IExtensibleDataObject
    {
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
    }
}
