/*
 * Defines the schedule trigger types as data contracts. The KnownType list on the abstract base
 * lets DataContractSerializer accept a subtype wherever Trigger is declared. Every recurring
 * trigger derives from OneTimeTrigger and so also serializes StartDateTime. The serialized names
 * come from the Name arguments rather than the class names.
 */
using System;
using System.Runtime.Serialization;

namespace ManagementServer.Service.BLL.Jobs.Schedule
{
    [DataContract(Name = "Trigger", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(NoTrigger))]
    [KnownType(typeof(OneTimeTrigger))]
    [KnownType(typeof(MinutesAndSecondsTrigger))]
    [KnownType(typeof(HourlyTrigger))]
    [KnownType(typeof(DailyTrigger))]
    [KnownType(typeof(WeeklyTrigger))]
    [KnownType(typeof(MonthlyTrigger))]
    public abstract class Trigger
    {
    }

    /// <summary>
    /// Carries no data members.
    /// </summary>
    [DataContract(Name = "NoTrigger", Namespace = "http://alsanix/managementserver")]
    public class NoTrigger : Trigger
    {
    }

    [DataContract(Name = "OneTimeTrigger", Namespace = "http://alsanix/managementserver")]
    public class OneTimeTrigger : Trigger
    {
        /// <summary>
        /// Inherited by every recurring trigger below.
        /// </summary>
        [DataMember]
        public DateTime StartDateTime { get; set; }
    }

    /// <summary>
    /// Minutes and Seconds are serialized alongside the inherited StartDateTime.
    /// </summary>
    [DataContract(Name = "MinutesAndSecondsTrigger", Namespace = "http://alsanix/managementserver")]
    public class MinutesAndSecondsTrigger : OneTimeTrigger
    {
        [DataMember]
        public int Minutes { get; set; }

        [DataMember]
        public int Seconds { get; set; }
    }
    [DataContract(Name = "HourlyTrigger", Namespace = "http://alsanix/managementserver")]
    public class HourlyTrigger : OneTimeTrigger
    {
        [DataMember]
        public int Hours { get; set; }
    }
    /// <summary>
    /// Carries both a day count and a DaysOfWeek value.
    /// </summary>
    [DataContract(Name = "DailyTrigger", Namespace = "http://alsanix/managementserver")]
    public class DailyTrigger : OneTimeTrigger
    {
        [DataMember]
        public int Days { get; set; }

        [DataMember]
        public DaysOfWeek DaysOfWeek { get; set; }
    }

    [DataContract(Name = "WeeklyTrigger", Namespace = "http://alsanix/managementserver")]
    public class WeeklyTrigger : OneTimeTrigger
    {
        [DataMember]
        public int Weeks { get; set; }
    }

    [DataContract(Name = "MonthlyTrigger", Namespace = "http://alsanix/managementserver")]
    public class MonthlyTrigger : OneTimeTrigger
    {
        /// <summary>
        /// Declared as a byte, so it accepts 0 to 255, and no range check is made here.
        /// </summary>
        [DataMember]
        public byte DayOfMonth { get; set; }

        [DataMember]
        public int Months { get; set; }
    }
}
