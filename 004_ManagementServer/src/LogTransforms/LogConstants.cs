/*
 * Holds the string names shared by the log reader and the transformer: suffixes added to a job id
 * to form file names, element and attribute names matched in the summary and file-list XML, and
 * keys of parameters passed to the XSLT stylesheets.
 */
using System;
using System.IO;
using System.Xml.Xsl;

namespace LogTransforms
{
    public sealed class LogConstants
    {
        /// <summary>
        /// With job 42, FormatAndDump reads 42.summary.xml and looks for 42.files.xml, then writes
        /// 42.html or 42.txt.
        /// </summary>
        public sealed class FileExtension
        {
            public const string SummaryXml = ".summary.xml";
            public const string FilesXml = ".files.xml";
            public const string Html = ".html";
            public const string Txt = ".txt";
        }

        /// <summary>
        /// Element names are matched with no namespace, and exception elements join the errors only
        /// on request.
        /// </summary>
        public const string Error = "error";
        public const string Exception = "exception";
        public const string File = "file";
        public const string Info = "info";
        public const string Warning = "warning";
        public const string Timestamp = "timestamp";
        public const string Time = "time";
        public const string Size = "size";

        public const string CompressionInfo = "compressionInfo";

        public const string ShowErrors = "showErrors";
        public const string ShowWarnings = "showWarnings";
        public const string ShowMessages = "showMessages";
        public const string ShowFiles = "showFiles";

        public const string Summary = "summary";
        public const string Files = "files";
        public const string Type = "type";
        public const string Path = "path";
        public const string Language = "language";
        public const string ProcessEvents = "processEvents";
        public const string ShowExceptions = "showExceptions";
        public const string FilesPath = "filesPath";
        public const string DoubleForwardSlash = "//";
        public const string SequenceNumber = "seqNo";
        public const string ModifiedDate = "modifiedDate";
        public const string GeneratedBy = "generatedBy";
        /// <summary>
        /// This key and the next two are filled only for the email body.
        /// </summary>
        public const string AddressText = "addressText";
        public const string FooterLogoUrl = "footerLogoUrl";
        public const string HeaderLogoUrl = "headerLogoUrl";
        public const string Date = "date";
    }

}
