using System;

namespace ManagementServer.Service.BLL
{
    public class DateTimeProvider : IDateTimeProvider
    {
        /// <summary>
        /// Provides a simple way to get a utc date time
        /// </summary>
        public DateTime UtcNow
        {
            get
            {
                // The system clock is read on every access, so each call returns a fresh value.
                return DateTime.UtcNow;
            }
        }
    }
}
