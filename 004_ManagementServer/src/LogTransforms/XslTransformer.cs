/*
 * Applies XSLT stylesheets to log XML, producing HTML, email or text output. Each instance
 * compiles one stylesheet at construction through the kept resolver, and that resolver is passed
 * again to every transform. Every input path ends in the XmlReader overload of Transform: the
 * filename overload opens a reader on the file, and TransformToString captures the output in
 * memory. FormatAndDump is the static route from a job id to an output file on disk: it picks
 * stylesheet and extension, builds parameters, then transforms the summary file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace LogTransforms
{
    public class XslTransformer
    {
        public static readonly string HtmlSummaryOnlyFormatFile = "html_summary.xslt";
        public static readonly string HtmlSummaryAndEventsFormatFile = "html_summary_events.xslt";
        public static readonly string HtmlInteractiveFormatFile = "html_interactive.xslt";
        public static readonly string HtmlEmailBodyFormatFile = "html_email_body.xslt";
        public static readonly string TextFormatFile = "text_full.xslt";

        public static class SupportXsl
        {
            public static readonly string HtmlEventsFormat = "format_events_html.xslt";
            public static readonly string TextEventsFormat = "format_events_text.xslt";
            public static readonly string TextSummaryFormat = "format_summary_text.xslt";
        }

        readonly EmbeddedResourceResolver resolver;
        readonly XslCompiledTransform xslTransform = new XslCompiledTransform(true); // debug = true, so we can see the XSLT code in VS

        /// <summary>
        /// TrustedXslt enables the document() function and embedded script. Missing-file and
        /// missing-directory errors pass through unchanged; any other load failure becomes
        /// InvalidXmlFileException naming the stylesheet.
        /// </summary>
        public XslTransformer(string xsltFile) {
            try {
                resolver = new EmbeddedResourceResolver();
                // Load the stylesheet
                xslTransform.Load(xsltFile, XsltSettings.TrustedXslt, resolver);
            } catch (FileNotFoundException) {
                throw;
            }
            catch (DirectoryNotFoundException) {
                throw;
            }
            catch (Exception ex) {
                throw new InvalidXmlFileException(xsltFile, ex);
            }
        }

        public static void FormatAndDump(EFormatOnlyType formatType, string jobId, string filePath)
        {
            string styleSheet, fileExtension;
            Dictionary<string, string> Params = new Dictionary<string, string>();

            // EmailBody also adds four parameters, taken from the first OEM email entry and a
            // translated line filled with this machine's name; any format type not listed falls
            // back to the summary-and-events HTML.
            switch (formatType)
            {
                case EFormatOnlyType.Text:
                    styleSheet = TextFormatFile;
                    fileExtension = LogConstants.FileExtension.Txt;
                    break;
                case EFormatOnlyType.DetailedHtml:
                    styleSheet = HtmlInteractiveFormatFile;
                    fileExtension = LogConstants.FileExtension.Html;
                    break;
                case EFormatOnlyType.EmailBody:
                    styleSheet = HtmlEmailBodyFormatFile;
                    fileExtension = LogConstants.FileExtension.Html;
                    var oem = OemResources.Instance.Resources.Email[0];
                    Params.Add(LogConstants.GeneratedBy, string.Format(Translator.Instance.Translate("ThisAutomatedReportWasGeneratedBy"), Environment.MachineName));
                    Params.Add(LogConstants.AddressText, oem.reportEmailFooterCompanyAddress);
                    Params.Add(LogConstants.FooterLogoUrl, oem.reportEmailFooterLogoUrl);
                    Params.Add(LogConstants.HeaderLogoUrl, oem.reportEmailHeaderLogoUrl);
                    break;
                default:
                    styleSheet = HtmlSummaryAndEventsFormatFile;
                    fileExtension = LogConstants.FileExtension.Html;
                    break;
            }

            // For jobId 42 and filePath logs, the input is logs joined with 42.summary.xml; logs
            // joined with 42.files.xml is passed, as a full path, only if it exists.
            var summarySource = Path.Combine(filePath, jobId + LogConstants.FileExtension.SummaryXml);
            var filesXml = Path.GetFullPath(Path.Combine(filePath, jobId + LogConstants.FileExtension.FilesXml));

            if (File.Exists(filesXml)) {               
                Params.Add(LogConstants.FilesPath, filesXml);
            }

            // The date parameter is the summary file's creation time as a local long date string.
            Params.Add(LogConstants.Date, File.GetCreationTime(summarySource).ToLongDateString());

            var transformer = new XslTransformer(styleSheet);

            // An empty filePath writes into the current directory, and FileMode.Create overwrites
            // any existing output file.
            using (Stream output = new FileStream(Path.Combine(string.IsNullOrEmpty(filePath) ? "." : filePath, jobId + fileExtension), FileMode.Create))
            {
                transformer.Transform(summarySource, Params, output);
            }
        }

        public void Transform(XmlReader input, Dictionary<string, string> args, Stream output) {
            // our args, if any
            var argsList = new XsltArgumentList();
            // Each entry becomes a stylesheet parameter in the empty namespace; null args means
            // none.
            if (args != null)
                foreach (var key in args.Keys) {
                    argsList.AddParam(key, string.Empty, args[key]);
                }

            // create a settings object for the writer from the stylesheet's xsl:output, so text
            // output is written as text rather than escaped as XML
            var settings = xslTransform.OutputSettings.Clone();
            settings.Encoding = System.Text.Encoding.UTF8;
            // Fragment conformance lets the writer accept output that is not a single well-formed
            // document, such as plain text or several top-level elements.
            settings.ConformanceLevel = ConformanceLevel.Fragment;

            // write the result from input to output
            using (var trans = XmlWriter.Create(output, settings)) {
                try {
                    // Any failure is rethrown as InvalidXmlFileException carrying the input's
                    // BaseURI; the using block still disposes the writer.
                    xslTransform.Transform(input, argsList, trans, resolver);
                }
                catch (Exception ex) {
                    throw new InvalidXmlFileException(input.BaseURI, ex);
                }
            }
        }

        public void Transform(string xmlFilename, Dictionary<string, string> args, Stream output) {
            using (var reader = XmlReader.Create(xmlFilename)) {
                Transform(reader, args, output);
            }
        }

        public string TransformToString(XmlReader input, Dictionary<string, string> args) {
            using (var mem = new MemoryStream())
            {
                Transform(input, args, mem);
                // The writer was disposed inside Transform, which flushed all output; rewinding
                // lets the reader start at the first byte.
                mem.Position = 0;
                using (var r = new StreamReader(mem))
                {
                    return r.ReadToEnd();
                }
            }
        }
    }
}
