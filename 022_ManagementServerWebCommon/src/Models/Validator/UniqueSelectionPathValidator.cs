/*
 * FluentValidation property validator over a list of backup source selections that fails when the
 * same path appears more than once, comparing paths with ordinal case-insensitive rules, and names
 * the repeated path in its message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using FluentValidation.Validators;
using ManagementServer.Web.Common.Models.Jobs;

namespace ManagementServer.Web.Common.Models.Validator
{
    /// <summary>
    /// A job may select each path once; Windows paths compare without regard to case.
    /// </summary>
    public class UniqueSelectionPathValidator<T> : PropertyValidator<T, IList<BackupSourceSelection>>
    {
        public override string Name => "UniqueSelectionPathValidator";

        public override bool IsValid(ValidationContext<T> context, IList<BackupSourceSelection> value)
        {
            // Null entries and null paths are skipped; for "C:\Data" and "c:\data" the grouping
            // yields one group of two, and the first such group found is the one reported.
            var duplicate = value.Where(x => x?.Path != null)
                .GroupBy(x => x.Path, StringComparer.OrdinalIgnoreCase)
                .FirstOrDefault(x => x.Count() > 1);
            if (duplicate == null)
            {
                return true;
            }

            // Fills the {Path} placeholder of the message template with the key of that first
            // duplicate group.
            context.MessageFormatter.AppendArgument("Path", duplicate.Key);
            return false;
        }

        protected override string GetDefaultMessageTemplate(string errorCode)
        {
            return "'{PropertyName}' contains the path '{Path}' more than once.";
        }
    }
}
