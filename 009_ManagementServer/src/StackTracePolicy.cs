namespace ManagementServer
{
    /// <summary>
    /// Indicates conditions under which the stack trace of an 
    /// error should be included in the display of the error.
    /// </summary>
	public enum StackTracePolicy
	{
        /// <summary>
        /// To see the stack trace on a development machine, e.g., to 
        /// debug Silverlight application, or when running locally.  The
        /// stack trace is hidden if the app is not running on a development machine.
        /// </summary>
        OnlyWhenDebuggingOrRunningLocally,
        /// <summary>
        /// Always show the stack trace in the error box.
        /// </summary>
		Always,
        /// <summary>
        /// Never show the stack trace in the error box.
        /// </summary>
		Never
    }
}
