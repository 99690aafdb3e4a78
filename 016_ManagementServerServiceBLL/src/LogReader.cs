/*
 * Turns two in-memory XML streams, a summary and a details stream, into a JobXmlLog by handing
 * both to an XmlSummaryStreamReader; the two methods differ only in which reader method they call.
 */
using System.Linq;
using LogTransforms;
using System.IO;
using ManagementServer.Common;
using System.Resources;
using ManagementServer.EFProviders;
using ManagementServer.DataEntities;
using ManagementServer.BLL;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using System.IO.Compression;

namespace ManagementServer.Service.BLL
{
    /// <summary>
    /// Class used to read log files from streams
    /// </summary>
    public class LogReader
    {
        public static JobXmlLog ReadXml(MemoryStream stream, MemoryStream streamDetails)
        {
            JobXmlLog jobXmlLog = new JobXmlLog();
            XmlSummaryStreamReader reader = new XmlSummaryStreamReader(stream, streamDetails);
            jobXmlLog = reader.ReadXml();
            
            return jobXmlLog;
        }

        public static JobXmlLog ReadFileListXml(MemoryStream summaryStream, MemoryStream streamDetails)
        {
            JobXmlLog jobXmlLog = new JobXmlLog();
            XmlSummaryStreamReader reader = new XmlSummaryStreamReader(summaryStream, streamDetails);
            // The reader, not this class, parses both streams; the false argument is passed on
            // unchanged to ReadFileListXml.
            jobXmlLog = reader.ReadFileListXml(false);

            return jobXmlLog;
        }
    }
}
