using System.Collections.Generic;
using System.Xml.XPath;

namespace ManagementServer.Web.Helpers
{
    /// <summary>
    /// The class with the help in the work with the XML comments
    /// </summary>
    public static class XmlCommentsHelper
    {
        /// <summary>
        /// Search method for name
        /// </summary>
        /// <param name="memberName">Name of method</param>
        /// <param name="documents">List of xpaths of documents</param>
        /// <returns>Method or null</returns>
        internal static XPathNavigator GetMemberXmlNode(string memberName, List<XPathDocument> documents)
        {
            // memberName is an XML doc member id, e.g. "M:Ns.Type.Method(System.String)".
            var selectPath = $"/doc/members/member[@name='{memberName}']";

            // Documents are searched in list order and the first match wins. An empty list or no
            // match gives null.
            foreach (var document in documents)
            {
                var node = document.CreateNavigator().SelectSingleNode(selectPath);
                if (node != null)
                {
                    return node;
                }
            }

            return null;
        }
    }
}
