namespace EntLib5Logging
{
    /// <summary>
    /// Provides string constants for values to categorise log messages.
    /// </summary>
    public class LogCategories
    {
        /// <summary>
        /// These values are matched against configured category names, so changing them breaks
        /// routing.
        /// </summary>
        public const string Information = "Information";
        public const string Error = "Error";
        public const string Warning = "Warning";
        public const string Debug = "Debug";
    }
}
