/*
 * Pulls the retention period out of backup settings, giving null when retention is infinite or
 * unset.
 */
using AutoMapper;
using ManagementServer.Web.Common.Models.Jobs.Settings;

namespace ManagementServer.Web.Mapping.Converters
{
    public class RetentionPeriodConverter : IValueConverter<BackupSettings, byte?>
    {
        public byte? Convert(BackupSettings sourceMember, ResolutionContext context)
        {
            if (sourceMember.Retention is InfiniteRetention || sourceMember.Retention == null)
            {
                return null;
            }
            // Any other Retention is treated as a RetentionWithPeriod; for RetentionWithDays with
            // Period 7 the result is 7.
            return (sourceMember.Retention as RetentionWithPeriod).Period;
        }
    }
}
