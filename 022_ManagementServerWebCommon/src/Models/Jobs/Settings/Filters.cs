/*
 * Holds a job's optional file filter criteria and the FluentValidation rules for them. The
 * criteria are include and exclude pattern strings, minimum and maximum bounds for created,
 * modified and accessed times, a size range in bytes, and attributes to exclude. Null criteria are
 * left out of the JSON. The nested validator checks each bound that is set against a fixed
 * inclusive range. When both ends of a pair are set, it also checks that the minimum does not
 * exceed the maximum.
 */
using FluentValidation;
using Newtonsoft.Json;
using System;

namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    public class Filters : BaseFilters
    {
        public const string OdataType = "#Filters.Filters";

        /// <summary>
        /// NullValueHandling.Ignore on this and every later property drops a null value from the
        /// serialized JSON, so an unset criterion is absent rather than written as null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string IncludeFiles { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ExcludeFiles { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? IncludeFilesMinimumCreatedDateTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? IncludeFilesMaximumCreatedDateTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? IncludeFilesMinimumModifiedDateTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? IncludeFilesMaximumModifiedDateTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? IncludeFilesMinimumAccessedDateTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? IncludeFilesMaximumAccessedDateTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal? IncludeFilesMinimumSizeInBytes { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal? IncludeFilesMaximumSizeInBytes { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public FileAttributes? ExcludeFileAttributes { get; set; }

        /// <summary>
        /// Every rule below either tolerates null or is guarded by When, so a Filters with nothing
        /// set passes validation.
        /// </summary>
        public class FiltersValidator : AbstractValidator<Filters>
        {
            public FiltersValidator()
            {
                // MaximumLength passes a null string, so both pattern fields stay optional and are
                // only capped when supplied.
                this.RuleFor(x => x.IncludeFiles).MaximumLength(3072);
                this.RuleFor(x => x.ExcludeFiles).MaximumLength(3072);
                // The range bounds are inclusive and checked only when a value is set. DateTime
                // comparison uses ticks and ignores DateTimeKind, so a UTC and an unspecified
                // value with the same clock reading compare equal.
                this.RuleFor(x => x.IncludeFilesMinimumCreatedDateTime).InclusiveBetween(new DateTime(1970, 1, 1, 0, 0, 0), new DateTime(2038, 1, 18, 19, 14, 7)).When(x => x.IncludeFilesMinimumCreatedDateTime.HasValue);
                // Runs only when the maximum is set, and its mirror on the maximum runs only when
                // the minimum is set. An inverted pair therefore reports two errors, and a lone
                // bound gets none from this pair.
                this.RuleFor(x => x.IncludeFilesMinimumCreatedDateTime).LessThanOrEqualTo(x => x.IncludeFilesMaximumCreatedDateTime).When(x => x.IncludeFilesMaximumCreatedDateTime.HasValue);
                this.RuleFor(x => x.IncludeFilesMaximumCreatedDateTime).InclusiveBetween(new DateTime(1970, 1, 1, 0, 0, 0), new DateTime(2038, 1, 18, 19, 14, 7)).When(x => x.IncludeFilesMaximumCreatedDateTime.HasValue);
                this.RuleFor(x => x.IncludeFilesMaximumCreatedDateTime).GreaterThanOrEqualTo(x => x.IncludeFilesMinimumCreatedDateTime).When(x => x.IncludeFilesMinimumCreatedDateTime.HasValue);
                this.RuleFor(x => x.IncludeFilesMinimumModifiedDateTime).InclusiveBetween(new DateTime(1970, 1, 1, 0, 0, 0), new DateTime(2038, 1, 18, 19, 14, 7)).When(x => x.IncludeFilesMinimumModifiedDateTime.HasValue);
                this.RuleFor(x => x.IncludeFilesMinimumModifiedDateTime).LessThanOrEqualTo(x => x.IncludeFilesMaximumModifiedDateTime).When(x => x.IncludeFilesMaximumModifiedDateTime.HasValue);
                this.RuleFor(x => x.IncludeFilesMaximumModifiedDateTime).InclusiveBetween(new DateTime(1970, 1, 1, 0, 0, 0), new DateTime(2038, 1, 18, 19, 14, 7)).When(x => x.IncludeFilesMaximumModifiedDateTime.HasValue);
                this.RuleFor(x => x.IncludeFilesMaximumModifiedDateTime).GreaterThanOrEqualTo(x => x.IncludeFilesMinimumModifiedDateTime).When(x => x.IncludeFilesMinimumModifiedDateTime.HasValue);
                this.RuleFor(x => x.IncludeFilesMinimumAccessedDateTime).InclusiveBetween(new DateTime(1970, 1, 1, 0, 0, 0), new DateTime(2038, 1, 18, 19, 14, 7)).When(x => x.IncludeFilesMinimumAccessedDateTime.HasValue);
                this.RuleFor(x => x.IncludeFilesMinimumAccessedDateTime).LessThanOrEqualTo(x => x.IncludeFilesMaximumAccessedDateTime).When(x => x.IncludeFilesMaximumAccessedDateTime.HasValue);
                this.RuleFor(x => x.IncludeFilesMaximumAccessedDateTime).InclusiveBetween(new DateTime(1970, 1, 1, 0, 0, 0), new DateTime(2038, 1, 18, 19, 14, 7)).When(x => x.IncludeFilesMaximumAccessedDateTime.HasValue);
                this.RuleFor(x => x.IncludeFilesMaximumAccessedDateTime).GreaterThanOrEqualTo(x => x.IncludeFilesMinimumAccessedDateTime).When(x => x.IncludeFilesMinimumAccessedDateTime.HasValue);
                // Sizes are decimal and bounded inclusively from 0 to long.MaxValue - 1, so any
                // negative size fails.
                this.RuleFor(x => x.IncludeFilesMinimumSizeInBytes).InclusiveBetween(0, long.MaxValue - 1).When(x => x.IncludeFilesMinimumSizeInBytes.HasValue);
                // With minimum 500 and maximum 100, this rule and the matching rule on the maximum
                // both fail. With only the minimum set, no cross-check runs.
                this.RuleFor(x => x.IncludeFilesMinimumSizeInBytes).LessThanOrEqualTo(x => x.IncludeFilesMaximumSizeInBytes).When(x => x.IncludeFilesMaximumSizeInBytes.HasValue);
                this.RuleFor(x => x.IncludeFilesMaximumSizeInBytes).InclusiveBetween(0, long.MaxValue - 1).When(x => x.IncludeFilesMaximumSizeInBytes.HasValue);
                this.RuleFor(x => x.IncludeFilesMaximumSizeInBytes).GreaterThanOrEqualTo(x => x.IncludeFilesMinimumSizeInBytes).When(x => x.IncludeFilesMinimumSizeInBytes.HasValue);
            }
        }
    }
}
