using System;

namespace ManagementServer.Service.BLL
{
    /// <summary>
    /// A user's general configuration (general_configurations) with the agent settings it shows.
    /// </summary>
    public class GeneralConfiguration
    {
        public long GeneralConfigurationId { get; set; }
        public long UserId { get; set; }
        public byte TimeFormat { get; set; }
        public long ModifiedBy { get; set; }
        public DateTime ModifiedDate { get; set; }
        public int StatusCheckInterval { get; set; }
        public int TimeoutInterval { get; set; }
        public int NumberOfLogs { get; set; }
        public int NumberOfDays { get; set; }
    }
}
