namespace ManagementServer.Web.Razor.Models
{
    /// <summary>
    /// Represents a time (relative to another point) consisting of the specified number of <see cref="Days"/>, <see cref="Hours"/>, <see cref="Minutes"/>, and <see cref="Seconds"/>.
    /// </summary>
    internal class TimeSpanViewModel
    {
        /// <summary>
        /// Represents the number of whole days, expressed in Int32 format.
        /// </summary>
        public int Days { get; set; }

        /// <summary>
        /// Represents the number of whole hours, expressed in Int32 format.
        /// </summary>
        public int Hours { get; set; }

        /// <summary>
        /// Represents the number of whole minutes, expressed in Int32 format.
        /// </summary>
        public int Minutes { get; set; }

        /// <summary>
        /// Represents the number of whole seconds, expressed in Int32 format.
        /// </summary>
        public int Seconds { get; set; }
    }
}
