using System;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Collections.Generic;
using System.IO;

namespace LogTransforms
{
    public sealed class XmlSummaryReader : XmlLogReader, IDisposable
    {
        private readonly XslTransformer summaryTransformer;

        /// <summary>
        /// For filePath "C:\logs" and jobId "42" this reads "C:\logs\42.summary.xml".
        /// </summary>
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
       /// Deletes the summary content file if present. File.Exists returns false for a null path,
       /// so this does nothing before SummaryContentFile is set.
       /// </summary>
       public void Dispose()
    {
      if (!File.Exists(this.SummaryContentFile))
      {
        return;
      }

      File.Delete(this.SummaryContentFile);
    }
    }
}
