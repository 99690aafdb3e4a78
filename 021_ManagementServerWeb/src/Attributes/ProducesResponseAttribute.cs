using System;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.AspNetCore.Mvc.Formatters;
using Telerik.DataSource.Extensions;

namespace ManagementServer.Web.Attributes
{
    /// <summary>
    /// Response metadata for API documentation that adds a media type and a description to each
    /// status code.
    /// </summary>
    public class ProducesResponseAttribute : ProducesResponseTypeAttribute, IApiResponseMetadataProvider
    {
        public ProducesResponseAttribute(Type type, int statusCode) : base(type, statusCode)
        {
        }

        public ProducesResponseAttribute(int statusCode) : base(statusCode)
        {
        }

        /// <summary>
        ///     Gets or sets the media type the action should respond with if none is specified in the request.
        /// </summary>
        public string ContentType { get; set; }

        /// <summary>
        ///     Gets or sets the media types the action should respond with if none is specified in the request.
        /// </summary>
        public string[] ContentTypes { get; set; }

        /// <summary>
        ///     Gets or sets the description of this response.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// ContentType and ContentTypes add to each other; when both are null, nothing is added.
        /// </summary>
        public void SetContentTypes(MediaTypeCollection contentTypes)
        {
            if (ContentType != null)
            {
                contentTypes.Add(ContentType);
            }

            if (ContentTypes != null)
            {
                contentTypes.AddRange(ContentTypes);
            }
        }
    }
}
