// Stands in for Microsoft Enterprise Library 5 Exception Handling (Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.Configuration):
// reads the exceptionHandling section of a configuration source.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using TraceEventType = Microsoft.Practices.EnterpriseLibrary.Logging.Diagnostics.TraceEventType;

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.Configuration
{
    /// <summary>
    /// The exceptionHandling section, in Enterprise Library's own layout: exceptionPolicies/add (name) /
    /// exceptionTypes/add (type, postHandlingAction) / exceptionHandlers/add (type, and by handler:
    /// LoggingExceptionHandler: logCategory, eventId, severity, title, priority; ReplaceHandler: exceptionMessage,
    /// replaceExceptionType; WrapHandler: exceptionMessage, wrapExceptionType; FaultContractExceptionHandler (net48):
    /// faultContractType, exceptionMessage, mappings/add (name, source)).
    /// </summary>
    internal static class ExceptionHandlingSettings
    {
        public const string SectionName = "exceptionHandling";

        public static IDictionary<string, IList<ExceptionPolicyEntry>> ReadPolicies(IConfigurationSource configurationSource)
        {
            var section = configurationSource.GetSection(SectionName);
            if (section == null)
            {
                throw new InvalidOperationException("The configuration section '" + SectionName + "' is missing.");
            }
            return Children(section, "exceptionPolicies").ToDictionary(
                policy => Attr(policy, "name"),
                policy => (IList<ExceptionPolicyEntry>)Children(policy, "exceptionTypes").Select(entry => new ExceptionPolicyEntry(
                    Type.GetType(Attr(entry, "type"), true),
                    (PostHandlingAction)Enum.Parse(typeof(PostHandlingAction), Attr(entry, "postHandlingAction") ?? "NotifyRethrow"),
                    Children(entry, "exceptionHandlers").Select(CreateHandler))).ToList());
        }

        private static IExceptionHandler CreateHandler(XElement element)
        {
            switch (LoggingSettings.ClassName(Attr(element, "type") ?? string.Empty))
            {
                case "LoggingExceptionHandler":
                    return new LoggingExceptionHandler(Attr(element, "logCategory"), int.Parse(Attr(element, "eventId") ?? "100"),
                        (TraceEventType)Enum.Parse(typeof(TraceEventType), Attr(element, "severity") ?? "Error"), Attr(element, "title") ?? string.Empty,
                        int.Parse(Attr(element, "priority") ?? "0"));
                case "ReplaceHandler":
                    return new ReplaceHandler(Attr(element, "exceptionMessage"), Type.GetType(Attr(element, "replaceExceptionType"), true));
                case "WrapHandler":
                    return new WrapHandler(Attr(element, "exceptionMessage"), Type.GetType(Attr(element, "wrapExceptionType"), true));
#if NETFRAMEWORK
                case "FaultContractExceptionHandler":
                    return new WCF.FaultContractExceptionHandler(Type.GetType(Attr(element, "faultContractType"), true), Attr(element, "exceptionMessage"),
                        Children(element, "mappings").ToDictionary(m => Attr(m, "name"), m => Attr(m, "source")));
#endif
                default:
                    throw new NotSupportedException("Exception handler type '" + Attr(element, "type") + "' is not supported.");
            }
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
    }
}
