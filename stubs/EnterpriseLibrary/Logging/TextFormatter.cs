// Stands in for Microsoft Enterprise Library 5 Logging (Microsoft.Practices.EnterpriseLibrary.Logging.Formatters.TextFormatter).
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Formatters
{
    /// <summary>
    /// Formats an entry by a template of tokens: {timestamp}, {timestamp(local)}, {timestamp(FORMAT)},
    /// {timestamp(local:FORMAT)}, {message}, {category}, {priority}, {eventid}, {severity}, {title},
    /// {localMachine}, {localProcessId}, {newline}, {tab} and {dictionary(TEMPLATE)} with {key} and {value}.
    /// </summary>
    public class TextFormatter
    {
        public const string DefaultTemplate =
            "Timestamp: {timestamp}{newline}Message: {message}{newline}Category: {category}{newline}Priority: {priority}{newline}" +
            "EventId: {eventid}{newline}Severity: {severity}{newline}Title:{title}{newline}Machine: {localMachine}{newline}" +
            "ProcessId: {localProcessId}{newline}Extended Properties: {dictionary({key} - {value}{newline})}";

        private static readonly Regex DictionaryToken = new Regex(@"\{dictionary\((.*?)\)\}", RegexOptions.Singleline);
        private static readonly Regex Token = new Regex(@"\{(\w+)(?:\(([^)]*)\))?\}");

        public TextFormatter() : this(DefaultTemplate)
        {
        }

        public TextFormatter(string template)
        {
            Template = string.IsNullOrEmpty(template) ? DefaultTemplate : template;
        }

        public string Template { get; private set; }

        public string Format(LogEntry log)
        {
            string text = DictionaryToken.Replace(Template, m => string.Concat(log.ExtendedProperties.Select(p =>
                m.Groups[1].Value.Replace("{key}", p.Key).Replace("{value}", Convert.ToString(p.Value, CultureInfo.CurrentCulture)))));
            return Token.Replace(text, m => Value(log, m.Groups[1].Value, m.Groups[2].Success ? m.Groups[2].Value : null) ?? m.Value);
        }

        private static string Value(LogEntry log, string token, string argument)
        {
            switch (token)
            {
                case "timestamp":
                    var time = log.TimeStamp;
                    if (argument != null && argument.StartsWith("local", StringComparison.Ordinal))
                    {
                        time = time.ToLocalTime();
                        argument = argument.Length > 6 ? argument.Substring(6) : null;
                    }
                    return string.IsNullOrEmpty(argument) ? time.ToString(CultureInfo.CurrentCulture) : time.ToString(argument, CultureInfo.CurrentCulture);
                case "message": return log.Message;
                case "category": return string.Join(", ", log.Categories);
                case "priority": return log.Priority.ToString(CultureInfo.CurrentCulture);
                case "eventid": return log.EventId.ToString(CultureInfo.CurrentCulture);
                case "severity": return log.Severity.ToString();
                case "title": return log.Title;
                case "machine":
                case "localMachine": return log.MachineName;
                case "processId":
                case "localProcessId": return log.ProcessId.ToString(CultureInfo.CurrentCulture);
                case "newline": return Environment.NewLine;
                case "tab": return "\t";
                // A token this stub does not know, such as Enterprise Library's {appDomain},
                // {threadName}, {win32ThreadId} or {property(...)}, gets null here and stays in
                // the text unchanged. Enterprise Library would fill it in.
                default: return null;
            }
        }
    }
}
