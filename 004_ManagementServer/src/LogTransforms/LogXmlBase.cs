using System;

namespace LogTransforms
{
    /// <summary>
    /// Shared shape of error, info and warning entries: message text plus time.
    /// </summary>
    public class LogXmlBase
    {
        public string Message { get; set; }

        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// The element the entry was read from: error, exception, warning or info.
        /// </summary>
        public string Type { get; set; }
    }
}
