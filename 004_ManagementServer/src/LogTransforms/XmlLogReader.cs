/*
 * Base reader that holds the path of an XML log file for subclasses that override Read. A static
 * helper removes from text every character the regex does not allow.
 */
using System.Text.RegularExpressions;

namespace LogTransforms
{
    public class XmlLogReader
    {
        #region Constructors and Destructors

        public XmlLogReader(string xmlFilename)
        {
            this.XmlFilename = xmlFilename;
        }

        #endregion

        #region Public Properties

        public string XmlFilename { get; protected set; }

        #endregion

        #region Public Methods and Operators

        public static string RemoveInvalidXmlChars(string xml)
        {
            string re = @"[^\x09\x0A\x0D\x20-\uD7FF\uE000-\uFFFD\u10000-u10FFFF]";
            return Regex.Replace(xml, re, string.Empty);
        }

        /// <summary>
        /// Does nothing here; XmlSummaryReader overrides it.
        /// </summary>
        public virtual void Read()
        {
        }

        #endregion
    }
}
