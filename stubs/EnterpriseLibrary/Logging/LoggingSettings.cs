// Stands in for Microsoft Enterprise Library 5 Logging (Microsoft.Practices.EnterpriseLibrary.Logging.Configuration):
// reads the loggingConfiguration section of a configuration source and builds the LogWriter it describes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Filters;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;
using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;
using SourceLevels = Microsoft.Practices.EnterpriseLibrary.Logging.Diagnostics.SourceLevels;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration
{
    /// <summary>
    /// The loggingConfiguration section, in Enterprise Library's own layout:
    /// attributes defaultCategory, logWarningsWhenNoCategoriesMatch, tracingEnabled;
    /// listeners/add (name, type, formatter; FlatFileTraceListener: fileName, header,
    /// footer; IsolatedStorageTraceListener: repositoryName, maxSizeInKilobytes; any System.Diagnostics.TraceListener
    /// type: initializeData); formatters/add (name, template); logFilters/add (name, type; CategoryFilter:
    /// categoryFilterMode and categoryFilters/add name; LogEnabledFilter: enabled); categorySources/add (name,
    /// switchValue, listeners/add name); specialSources/allEvents, notProcessed, errors (switchValue, listeners).
    /// Relative file names are taken from the application's base directory.
    /// </summary>
    public class LoggingSettings
    {
        public const string SectionName = "loggingConfiguration";

        private readonly XElement section;

        private LoggingSettings(XElement section)
        {
            this.section = section;
        }

        public static LoggingSettings GetLoggingSettings(IConfigurationSource configurationSource)
        {
            // In Enterprise Library, GetSection yields a typed LoggingSettings configuration
            // section. This stub instead receives the section as an XElement and reads its
            // attributes and children by hand below.
            var section = configurationSource.GetSection(SectionName);
            if (section == null)
            {
                throw new InvalidOperationException("The configuration section '" + SectionName + "' is missing.");
            }
            return new LoggingSettings(section);
        }

        public LogWriter BuildLogWriter()
        {
            // Every formatter is built as a TextFormatter from its template, and its type
            // attribute is never read. An XmlLogFormatter or BinaryLogFormatter configured for
            // Enterprise Library would therefore write plain template text here.
            var formatters = Children(section, "formatters").ToDictionary(f => Attr(f, "name"), f => new TextFormatter(Attr(f, "template")));
            var listeners = Children(section, "listeners").ToDictionary(l => Attr(l, "name"), l => CreateListener(l, formatters));
            var filters = Children(section, "logFilters").Select(CreateFilter).ToList();
            var sources = Children(section, "categorySources").ToDictionary(s => Attr(s, "name"), s => CreateSource(s, listeners));
            var special = section.Element("specialSources");
            Func<string, LogSource> specialSource = name =>
            {
                var element = special == null ? null : special.Element(name);
                return element == null ? null : CreateSource(element, listeners);
            };
            return new LogWriterImpl(filters, sources, specialSource("allEvents"), specialSource("notProcessed"), specialSource("errors"),
                Attr(section, "defaultCategory"), Attr(section, "tracingEnabled") != "false", Attr(section, "logWarningsWhenNoCategoriesMatch") != "false");
        }

        private static TraceListener CreateListener(XElement element, IDictionary<string, TextFormatter> formatters)
        {
            string type = Attr(element, "type") ?? string.Empty;
            string formatterName = Attr(element, "formatter");
            TextFormatter formatter = formatterName != null && formatters.ContainsKey(formatterName) ? formatters[formatterName] : null;
            switch (ClassName(type))
            {
                case "FlatFileTraceListener":
                    return new FlatFileTraceListener(RootedFileName(Attr(element, "fileName") ?? "trace.log"), Attr(element, "header"), Attr(element, "footer"), formatter);
                case "IsolatedStorageTraceListener":
                    return new IsolatedStorageTraceListener(new IsolatedStorageLogEntryRepository(Attr(element, "repositoryName"), int.Parse(Attr(element, "maxSizeInKilobytes") ?? "256")));
            }
            var listenerType = Type.GetType(type, true);
            string initializeData = Attr(element, "initializeData");
            var listener = (TraceListener)(string.IsNullOrEmpty(initializeData) ? Activator.CreateInstance(listenerType) : Activator.CreateInstance(listenerType, initializeData));
            listener.Name = Attr(element, "name");
            return listener;
        }

        private static ILogFilter CreateFilter(XElement element)
        {
            string name = Attr(element, "name");
            switch (ClassName(Attr(element, "type") ?? string.Empty))
            {
                case "CategoryFilter":
                    return new CategoryFilter(name, Children(element, "categoryFilters").Select(c => Attr(c, "name")).ToList(),
                        (CategoryFilterMode)Enum.Parse(typeof(CategoryFilterMode), Attr(element, "categoryFilterMode") ?? "AllowAllExceptDenied"));
                case "LogEnabledFilter":
                    return new LogEnabledFilter(name, Attr(element, "enabled") != "false");
                // Enterprise Library also builds PriorityFilter and custom filters. This stub
                // throws NotSupportedException for any type whose class name is neither of the two
                // above.
                default:
                    throw new NotSupportedException("Log filter type '" + Attr(element, "type") + "' is not supported.");
            }
        }

        private static LogSource CreateSource(XElement element, IDictionary<string, TraceListener> listeners)
        {
            var source = new LogSource(Attr(element, "name"), (SourceLevels)Enum.Parse(typeof(SourceLevels), Attr(element, "switchValue") ?? "All", true));
            foreach (var reference in Children(element, "listeners"))
            {
                source.Listeners.Add(listeners[Attr(reference, "name")]);
            }
            return source;
        }

        private static string RootedFileName(string fileName)
        {
            fileName = Environment.ExpandEnvironmentVariables(fileName);
            return Path.IsPathRooted(fileName) ? fileName : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
        }

        private static IEnumerable<XElement> Children(XElement element, string collection)
        {
            var parent = element.Element(collection);
            return parent == null ? Enumerable.Empty<XElement>() : parent.Elements("add");
        }

        private static string Attr(XElement element, string name)
        {
            var attribute = element.Attribute(name);
            return attribute == null ? null : attribute.Value;
        }

        internal static string ClassName(string typeName)
        {
            var name = typeName.Split(',')[0].Trim();
            return name.Substring(name.LastIndexOf('.') + 1);
        }
    }
}
