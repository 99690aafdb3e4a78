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
    }
}
