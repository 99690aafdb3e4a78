// Stands in for Microsoft Enterprise Library 5 Logging (Microsoft.Practices.EnterpriseLibrary.Logging.Filters).
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Filters
{
    public interface ILogFilter
    {
        string Name { get; }

        /// <summary>True when the entry may be logged.</summary>
        bool Filter(LogEntry log);
    }

    public enum CategoryFilterMode
    {
        AllowAllExceptDenied,
        DenyAllExceptAllowed
    }

    /// <summary>Lets an entry through by its categories: in deny-all mode only when one of them is listed, else only when none is.</summary>
    public class CategoryFilter : ILogFilter
    {
        public CategoryFilter(string name, ICollection<string> categoryFilters, CategoryFilterMode categoryFilterMode)
        {
            Name = name;
            CategoryFilters = categoryFilters;
            CategoryFilterMode = categoryFilterMode;
        }

        public string Name { get; private set; }

        public ICollection<string> CategoryFilters { get; private set; }

        public CategoryFilterMode CategoryFilterMode { get; private set; }

        public bool Filter(LogEntry log)
        {
            bool match = log.Categories.Any(c => CategoryFilters.Contains(c));
            return CategoryFilterMode == CategoryFilterMode.DenyAllExceptAllowed ? match : !match;
        }
    }

    /// <summary>Turns all logging on or off.</summary>
    public class LogEnabledFilter : ILogFilter
    {
        public LogEnabledFilter(string name, bool enabled)
        {
            Name = name;
            Enabled = enabled;
        }

        public string Name { get; private set; }

        public bool Enabled { get; private set; }

        public bool Filter(LogEntry log)
        {
            return Enabled;
        }
    }
}
