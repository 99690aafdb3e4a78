/*
 * Reads a job's summary XML file, named "<jobId>.summary.xml" inside the given folder. It extracts
 * the summary figures, the language attribute and the lists of entry elements, then renders the
 * file through the stylesheet into a temporary file. Read must be called before the properties
 * hold values, and IncludeExceptions must be set before Read. Dispose deletes the temporary file
 * named by SummaryContentFile when it exists.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Collections.Generic;
using System.IO;

namespace LogTransforms
{
    public sealed class XmlSummaryReader : XmlLogReader, IDisposable
    {
        private readonly XslTransformer summaryTransformer;

        public XmlSummaryReader(string filePath, string jobId, string xslFilename)
            : base(Path.Combine(filePath, jobId + ".summary.xml"))
        {
            this.summaryTransformer = new XslTransformer(xslFilename);
        }

        public string SummaryContentFile { get; private set; }

        public List<XElement> Errors { get; private set; }

        public List<XElement> Info { get; private set; }

        public List<XElement> Warnings { get; private set; }

        public string Language { get; private set; }

        public bool IncludeExceptions { get; set; }

        public LogSummary Summary { get; set; }


        /// <summary>
        /// Reads the summary figures, the language and the error, warning and info entries (the
        /// exception entries with the errors when IncludeExceptions is set), and writes the summary
        /// rendered by the stylesheet into a temporary SummaryContentFile.
        /// </summary>
        public override void Read()
        {
            var root = XDocument.Load(this.XmlFilename).Root;

            this.Language = (string)root.Attribute(LogConstants.Language);
            // Descendants searches every depth below the root, so nested entries are collected
            // too.
            this.Errors = root.Descendants().Where(x => x.Name == LogConstants.Error || (this.IncludeExceptions && x.Name == LogConstants.Exception)).ToList();
            this.Warnings = root.Descendants(LogConstants.Warning).ToList();
            this.Info = root.Descendants(LogConstants.Info).ToList();
            // Element looks only at direct children of the root. A missing file count becomes 0,
            // while missing byte and time values stay null; non-numeric text makes the cast throw.
            this.Summary = new LogSummary
            {
                FilesSelected = (long?)root.Element("filesSelected") ?? 0,
                BytesSelected = (long?)root.Element("bytesSelected"),
                FilesCompleted = (long?)root.Element("filesCompleted") ?? 0,
                BytesCompleted = (long?)root.Element("bytesCompleted"),
                StartTimeInEpoch = (long?)root.Element("startTime"),
                EndTimeInEpoch = (long?)root.Element("endTime"),
                ElapsedTimeInSeconds = (long?)root.Element("elapsedTime")
            };

            // GetTempFileName creates an empty file, which FileMode.Create then truncates and
            // fills.
            this.SummaryContentFile = Path.GetTempFileName();
            using (var output = new FileStream(this.SummaryContentFile, FileMode.Create))
            {
                // The stylesheet reads the summary file by path, with no arguments passed (null),
                // and writes into the open stream.
                this.summaryTransformer.Transform(this.XmlFilename, null, output);
            }
        }

       public void Dispose()
    {
      // Before Read, SummaryContentFile is null; File.Exists returns false for it, so Dispose
      // returns without deleting anything.
      if (!File.Exists(this.SummaryContentFile))
      {
        return;
      }

      File.Delete(this.SummaryContentFile);
    }
    }
}
