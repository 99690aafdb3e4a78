namespace ManagementServer.Web.Common.Models.Jobs.Schedules
{
    /// <summary>
    /// The job runs only when started by hand.
    /// </summary>
    public class NoSchedule : Schedule
    {
        public const string OdataType = "#Schedules.NoSchedule";
    }
}
