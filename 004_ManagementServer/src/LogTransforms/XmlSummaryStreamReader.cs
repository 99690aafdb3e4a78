using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace LogTransforms
{
    /// <summary>
    /// Loads the summary XML and, when a non-empty details stream is given, a second details
    /// document; a null or zero-length details stream leaves documentDetails null.
    /// </summary>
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

            // Checking Length avoids XDocument.Load throwing on an empty stream.
            if (streamDetails != null && streamDetails.Length > 0)
            {
                documentDetails = XDocument.Load(ConvertStreamToReader(streamDetails));
            }
        }

        /// <summary>
        /// The stream is read from its current position; the caller must rewind it first.
        /// </summary>
        public string SummaryXml(Stream stream)
        {
            var transform = new XslTransformer(XslTransformer.HtmlSummaryOnlyFormatFile);

            using (var reader = XmlReader.Create(stream))
            {
                return transform.TransformToString(reader, null);
            }
        }

        private string GetXmlElementFileSize(XElement x) {
            XElement elementSize = x.Element(LogConstants.Size);

            return elementSize != null ? elementSize.Value : string.Empty;
        }

        /// <summary>
        /// The reader reads from the stream's current position, so the stream must be positioned at
        /// the XML start.
        /// </summary>
        XmlReader ConvertStreamToReader(MemoryStream stream) {
            return XmlReader.Create(stream);
        }
    }
}
