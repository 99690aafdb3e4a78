// Stand-in for the CsvHelper column library the project uses (CsvColumnAttribute, CsvExtensionMethods:
// the package registry's CsvHelper has neither): marked properties become CSV columns in index order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace CsvHelper
{
    [AttributeUsage(AttributeTargets.Property)]
    public class CsvColumnAttribute : Attribute
    {
        public CsvColumnAttribute(int index)
        {
            Index = index;
        }

        public int Index { get; }

        public string Name { get; set; }
    }

    public static class CsvExtensionMethods
    {
        /// <summary>The properties of T marked with CsvColumnAttribute, with their attribute.</summary>
        public static Dictionary<PropertyInfo, CsvColumnAttribute> GetColumns<T>()
        {
            return typeof(T).GetProperties()
                .Select(p => new { Property = p, Column = p.GetCustomAttribute<CsvColumnAttribute>() })
                .Where(x => x.Column != null)
                .ToDictionary(x => x.Property, x => x.Column);
        }

        /// <summary>Writes a header line of column names, then one line per item, columns in index order.</summary>
        public static void SaveAsCsv<T>(this IEnumerable<T> items, TextWriter writer)
        {
            var columns = GetColumns<T>().OrderBy(x => x.Value.Index).ToList();
            writer.WriteLine(string.Join(",", columns.Select(x => Escape(x.Value.Name ?? x.Key.Name))));
            foreach (var item in items)
            {
                writer.WriteLine(string.Join(",", columns.Select(x => Escape(Convert.ToString(x.Key.GetValue(item))))));
            }
        }

        private static string Escape(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            return value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
        }
    }
}
