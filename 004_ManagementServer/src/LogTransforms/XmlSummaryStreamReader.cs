/*
 * Turns a job's summary XML, and optionally its per-file details XML, into a JobXmlLog. The
 * constructor parses both memory streams into XDocuments up front. An empty or null details stream
 * leaves documentDetails null, which later calls treat as having no file log. ReadXml collects
 * entries and counts from the summary and renders it to HTML through XslTransformer, and
 * ReadFileListXml adds the file entries on top of ReadXml. Timestamps are seconds since the Unix
 * epoch, converted to UTC.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace LogTransforms
{
    public class XmlSummaryStreamReader
    {
        readonly MemoryStream sourceStream;
        readonly XDocument document;
        readonly XDocument documentDetails;
        readonly DateTime epochDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public XmlSummaryStreamReader(MemoryStream stream, MemoryStream streamDetails)
        {
            sourceStream = stream;
            document = XDocument.Load(ConvertStreamToReader(stream));

            if (streamDetails != null && streamDetails.Length > 0)
            {
                documentDetails = XDocument.Load(ConvertStreamToReader(streamDetails));
            }
        }

        /// <summary>
        /// Parses the summary: its raw bytes, the summary rendered as HTML, the error, warning and
        /// info entries with their counts (exception entries join the errors only when
        /// includeExceptions is set) and whether a details (file list) document was given.
        /// </summary>
        public JobXmlLog ReadXml(bool includeExceptions = false)
        {
            var root = document.Root;
            // Searches all descendants, so nested entries count too; exception elements are added
            // only when includeExceptions is true.
            var errors = root.Descendants()
                .Where(x => x.Name == LogConstants.Error || (includeExceptions && x.Name == LogConstants.Exception))
                .Select(x => ReadEntry<LogError>(x)).ToList();
            var warnings = root.Descendants(LogConstants.Warning).Select(x => ReadEntry<LogWarning>(x)).ToList();
            var infoMessages = root.Descendants(LogConstants.Info).Select(x => ReadEntry<LogInfo>(x)).ToList();

            // Loading in the constructor left the stream at its end, so rewinding lets SummaryXml
            // parse it again; ToArray copies every byte whatever the position.
            sourceStream.Position = 0;
            return new JobXmlLog
            {
                Log = sourceStream.ToArray(),
                SummaryContent = SummaryXml(sourceStream),
                Errors = errors,
                Warnings = warnings,
                InfoMessages = infoMessages,
                ErrorsCount = errors.Count,
                WarningsCount = warnings.Count,
                MessagesCount = infoMessages.Count,
                HasFileLog = documentDetails != null,
                FilesCount = documentDetails == null ? 0 : documentDetails.Root.Descendants(LogConstants.File).Count()
            };
        }

        /// <summary>
        /// As ReadXml, with the per-file entries of the details document in sequence order.
        /// </summary>
        public JobXmlLog ReadFileListXml(bool includeExceptions)
        {
            var jobXmlLog = ReadXml(includeExceptions);
            jobXmlLog.FileDetails = documentDetails == null
                ? new List<LogFileDetails>()
                : documentDetails.Root.Descendants(LogConstants.File).Select(x =>
                {
                    // A missing timestamp gives a null DateTimeStamp and TimeStampFormat 0; a
                    // value of 86400 gives 1970-01-02 00:00 UTC.
                    var timestamp = (long?)x.Attribute(LogConstants.Timestamp);
                    // Message joins only the element's own text nodes: a file element with the
                    // text copied and a size child holding 10 yields Message copied and Size 10. A
                    // missing seqNo becomes 0 and sorts first.
                    return new LogFileDetails
                    {
                        Message = string.Concat(x.Nodes().OfType<XText>().Select(t => t.Value)).Trim(),
                        DateTimeStamp = timestamp.HasValue ? epochDateTime.AddSeconds(timestamp.Value) : (DateTime?)null,
                        Path = (string)x.Attribute(LogConstants.Path),
                        SequenceNo = (int?)x.Attribute(LogConstants.SequenceNumber) ?? 0,
                        Size = GetXmlElementFileSize(x),
                        XmlLogType = JobLogType.File,
                        TimeStampFormat = timestamp ?? 0
                    };
                }).OrderBy(x => x.SequenceNo).ToList();

            return jobXmlLog;
        }

        private T ReadEntry<T>(XElement x) where T : LogXmlBase, new()
        {
            // Unlike file details, Message is x.Value, which joins all descendant text, and a
            // missing timestamp maps to the epoch itself rather than null.
            return new T
            {
                Message = x.Value,
                TimeStamp = epochDateTime.AddSeconds((long?)x.Attribute(LogConstants.Timestamp) ?? 0),
                Type = x.Name.LocalName
            };
        }

        public string SummaryXml(Stream stream)
        {
            // Each call constructs a new transformer, so the stylesheet is loaded again every
            // time.
            var transform = new XslTransformer(XslTransformer.HtmlSummaryOnlyFormatFile);

            using (var reader = XmlReader.Create(stream))
            {
                return transform.TransformToString(reader, null);
            }
        }

        private string GetXmlElementFileSize(XElement x) {
            XElement elementSize = x.Element(LogConstants.Size);

            // Empty string when the file element has no size child.
            return elementSize != null ? elementSize.Value : string.Empty;
        }

        XmlReader ConvertStreamToReader(MemoryStream stream) {
            return XmlReader.Create(stream);
        }
    }
}
