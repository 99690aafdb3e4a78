/*
 * Renders IHtmlContent, or a task producing it, to a string.
 */
using Microsoft.AspNetCore.Html;
using System.IO;
using System.Text.Encodings.Web;
using System.Threading.Tasks;

namespace ManagementServer.Web.Extensions
{
    public static class HtmlContentExtensions
    {
        /// <summary>
        /// HtmlString already holds final markup, so its Value is returned without re-encoding. Any
        /// other content is written to a StringWriter with the default HtmlEncoder.
        /// </summary>
        public static string ToHtmlString(this IHtmlContent htmlContent)
        {
            if (htmlContent is HtmlString writer)
            {
                return writer.Value;
            }

            using var stringWriter = new StringWriter();
            htmlContent.WriteTo(stringWriter, HtmlEncoder.Default);

            return stringWriter.ToString();
        }

        /// <summary>
        /// Reading Result blocks the calling thread until the task completes. A faulted task
        /// surfaces as an AggregateException here.
        /// </summary>
        public static string ToHtmlString(this Task<IHtmlContent> htmlContent)
        {
            if (htmlContent.Result is HtmlString writer)
            {
                return writer.Value;
            }

            using var stringWriter = new StringWriter();
            htmlContent.Result.WriteTo(stringWriter, HtmlEncoder.Default);

            return stringWriter.ToString();
        }
    }
}
