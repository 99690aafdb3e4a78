// Stands in for Kendo.Mvc.UI: DataSourceRequest (with its model binder attribute), DataSourceResult, the
// sort/filter descriptors a Kendo grid sends, and FileManagerEntry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace Kendo.Mvc.UI
{
    /// <summary>
    /// Request and result shapes with no logic apart from the binder, which in this stub reads only
    /// page, pageSize, sort and a flat filter string, while Kendo's own binder also reads groups
    /// and aggregates.
    /// </summary>
    public class DataSourceRequest
    {
        public DataSourceRequest()
        {
            Page = 1;
            Sorts = new List<SortDescriptor>();
            Filters = new List<FilterDescriptor>();
        }

        public int Page { get; set; }
        public int PageSize { get; set; }
        public IList<SortDescriptor> Sorts { get; set; }
        public IList<FilterDescriptor> Filters { get; set; }
    }

    public class DataSourceResult
    {
        public IEnumerable Data { get; set; }
        public int Total { get; set; }
        public object Errors { get; set; }
    }

    public enum ListSortDirection { Ascending, Descending }

    public class SortDescriptor
    {
        public string Member { get; set; }
        public ListSortDirection SortDirection { get; set; }
    }

    public class FilterDescriptor
    {
        public string Member { get; set; }
        public string Operator { get; set; }
        public object Value { get; set; }
    }

    public class FileManagerEntry
    {
        public string Name { get; set; }
        public long Size { get; set; }
        public string Path { get; set; }
        public string Extension { get; set; }
        public bool IsDirectory { get; set; }
        public bool HasDirectories { get; set; }
        public DateTime Created { get; set; }
        public DateTime CreatedUtc { get; set; }
        public DateTime Modified { get; set; }
        public DateTime ModifiedUtc { get; set; }
    }

    /// <summary>Binds page, pageSize, sort ("Member-asc~Member-desc") and filter ("Member~op~'value'~and~...").</summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Class)]
    public class DataSourceRequestAttribute : ModelBinderAttribute
    {
        public DataSourceRequestAttribute() : base(typeof(DataSourceRequestModelBinder))
        {
        }
    }

    public class DataSourceRequestModelBinder : IModelBinder
    {
        public Task BindModelAsync(ModelBindingContext bindingContext)
        {
            string Value(string key) => bindingContext.ValueProvider.GetValue(key).FirstValue;
            var request = new DataSourceRequest();
            if (int.TryParse(Value("page"), out var page)) request.Page = page;
            if (int.TryParse(Value("pageSize"), out var pageSize)) request.PageSize = pageSize;

            foreach (var sort in (Value("sort") ?? string.Empty).Split('~', StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = sort.Split('-');
                request.Sorts.Add(new SortDescriptor
                {
                    Member = parts[0],
                    SortDirection = parts.Length > 1 && parts[1] == "desc" ? ListSortDirection.Descending : ListSortDirection.Ascending
                });
            }

            var tokens = (Value("filter") ?? string.Empty).Trim('(', ')').Split('~', StringSplitOptions.RemoveEmptyEntries);
            // Takes member, operator and value from each run of four tokens and never reads the
            // joiner between runs, so an "or" acts as "and".
            for (var i = 0; i + 2 < tokens.Length; i += 4)
            {
                var value = tokens[i + 2];
                request.Filters.Add(new FilterDescriptor
                {
                    Member = tokens[i].Trim('('),
                    Operator = tokens[i + 1],
                    Value = value.StartsWith("'") ? value.Trim(')').Trim('\'') : (object)(decimal.TryParse(value.Trim(')'), out var number) ? number : (object)value.Trim(')'))
                });
            }

            bindingContext.Result = ModelBindingResult.Success(request);
            return Task.CompletedTask;
        }
    }
}
