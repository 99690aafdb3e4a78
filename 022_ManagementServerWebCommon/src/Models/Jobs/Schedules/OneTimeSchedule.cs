namespace ManagementServer.Web.Common.Models.Jobs.Schedules
{
    /// <summary>
    /// Runs once, at StartDateTime.
    /// </summary>
    public class OneTimeSchedule : CommonSchedule
    {
        public const string OdataType = "#Schedules.OneTimeSchedule";
    }
}
