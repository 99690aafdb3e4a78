namespace ManagementServer.Web.Common.Models
{
    using System;

    /// <summary>Holds error information.</summary>
    public class ErrorViewModel
    {
        /// <summary>The error summary.</summary>
        public string Summary { get; set; }

        /// <summary>The error details.</summary>
        public string Details { get; set; }

        /// <summary>The error action.</summary>
        public string Action { get; set; }

        /// <summary>The error request id.</summary>
        public string RequestId { get; set; }

        /// <summary>A value indicating whether or not to display the request id.</summary>
        public bool ShowRequestId => !string.IsNullOrEmpty(RequestId);
        
        /// <summary>Gets or sets the error status code.</summary>
        public int? ErrorStatusCode { get; set; }

        /// <summary>Gets or sets the error status code message.</summary>
        public string ErrorStatusCodeMessage { get; set; }

        /// <summary>A value indicating whether or not to display the error status code message.</summary>
        public bool ShowErrorStatusCodeMessage => !string.IsNullOrEmpty(ErrorStatusCodeMessage);

        /// <summary>Gets or sets the original URL.</summary>
        public string OriginalURL { get; set; }

        /// <summary>A value indicating whether or not to display the original url.</summary>
        public bool ShowOriginalURL => !string.IsNullOrEmpty(OriginalURL);

        /// <summary>Gets or sets the error message.</summary>
        public string ErrorMessage { get; set; }

        /// <summary>A value indicating whether or not to display the error message.</summary>
        public bool ShowErrorMessage => !string.IsNullOrEmpty(ErrorMessage);

        /// <summary>Gets or sets the referer.</summary>
        public Uri Referer { get; set; }

        /// <summary>A value indicating whether or not to display the back button.</summary>
        public bool ShowBackButton => Referer != null;
    }
}
