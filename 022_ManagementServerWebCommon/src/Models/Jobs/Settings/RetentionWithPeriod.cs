/*
 * Shared base for day, month and year retention holding a byte Period. Each subtype reuses the
 * generic validator.
 */
using FluentValidation;

namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    public abstract class RetentionWithPeriod : Retention
    {
        public byte Period { get; set; }

        public class RetentionWithPeriodValidator<T> : AbstractValidator<T> where T : RetentionWithPeriod
        {
            public RetentionWithPeriodValidator()
            {
                // Period is a byte (0 to 255), so 0 and 100 to 255 fail.
                this.RuleFor(x => (int)x.Period).InclusiveBetween(1, 99);
            }
        }
    }
}
