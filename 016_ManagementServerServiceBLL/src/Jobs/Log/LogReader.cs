/*
 * Parses job log XML from a summary stream and a details stream with XmlSummaryStreamReader.
 * AutoMapper then maps the resulting JobXmlLog into a JobLog.
 */
using System.IO;
using AutoMapper;
using LogTransforms;

namespace ManagementServer.Service.BLL.Jobs.Log
{
    public class LogReader
    {
        private readonly IMapper mappingEngine;

        public LogReader(IMapper mappingEngine)
        {
            this.mappingEngine = mappingEngine;
        }

        public JobLog ReadXml(MemoryStream stream, MemoryStream streamDetails, bool includeExceptions)
        {
            var reader = new XmlSummaryStreamReader(stream, streamDetails);

            var jobSummary = reader.ReadXml(includeExceptions);

            return mappingEngine.Map<JobXmlLog, JobLog>(jobSummary);
        }

        public JobLog ReadFileListXml(MemoryStream summaryStream, MemoryStream streamDetails)
        {
            var reader = new XmlSummaryStreamReader(summaryStream, streamDetails);

            // The fixed false argument differs from ReadXml, which passes the caller's flag.
            var jobSummary = reader.ReadFileListXml(false);

            return mappingEngine.Map<JobXmlLog, JobLog>(jobSummary);
        }
    }
}
