/*
 * Maps retention both ways. From a policy, a nullable retention type and period become a Retention
 * object. From backup settings, the Retention object's class name is parsed into the enum.
 */
using System;
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Models.Jobs.Settings;
using RetentionTypes = ManagementServer.Service.BLL.RetentionTypes;

namespace ManagementServer.Web.Mapping.Converters
{
    public class  RetentionConverter : IValueConverter<BackupPolicySetting2, Retention>, IValueConverter<BackupSettings, RetentionTypes?>
    {
        public Retention Convert(BackupPolicySetting2 source, ResolutionContext context)
        {
            // No retention type means keep forever, and RetentionPeriod is not read.
            if (!source.RetentionType.HasValue)
            {
                return new InfiniteRetention();
            }

            switch (source.RetentionType)
            {
                // RetentionPeriod must have a value whenever RetentionType is set, because Value
                // on an empty nullable throws InvalidOperationException.
                case RetentionTypes.RetentionWithDays:
                    return new RetentionWithDays {Period = source.RetentionPeriod.Value};

                case RetentionTypes.RetentionWithMonths:
                    return new RetentionWithMonths {Period = source.RetentionPeriod.Value};

                case RetentionTypes.RetentionWithYears:
                    return new RetentionWithYears {Period = source.RetentionPeriod.Value};
            }
            // Any enum value other than the three handled ones throws with that value's name.
            throw new NotSupportedException(source.RetentionType.ToString());
        }

        /// <summary>
        /// Reverse direction: an infinite or missing Retention gives null.
        /// </summary>
        public RetentionTypes? Convert(BackupSettings sourceMember, ResolutionContext context)
        {
            if (sourceMember.Retention is InfiniteRetention || sourceMember.Retention == null)
            {
                return null;
            }
            // The class name, for example RetentionWithMonths, is parsed as a member of the web
            // RetentionTypes enum. It is then cast to the service enum by its number, so the two
            // enums need the same numeric values.
            return (RetentionTypes)Enum.Parse(typeof(ManagementServer.Web.Common.Models.Jobs.Settings.RetentionTypes), sourceMember.Retention.GetType().Name.ToString());
        }
    }
}
