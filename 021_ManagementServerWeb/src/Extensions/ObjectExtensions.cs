using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.ViewFeatures;

namespace ManagementServer.Web.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// The name/value pairs an object stands for: a dictionary (route values) as it is, an
        /// anonymous object (HTML attributes such as new { @class = "x", data_id = 1 }) by its
        /// properties, underscores in names becoming dashes. Null gives an empty dictionary.
        /// </summary>
        public static IDictionary<string, object> ToDictionary(this object values)
        {
            if (values is IDictionary<string, object> dictionary)
            {
                return dictionary;
            }

            return HtmlHelper.AnonymousObjectToHtmlAttributes(values);
        }
    }
}
