/*
 * Holds the text and flags that an error page shows. The constructor fills in generic Summary,
 * Details and Action text. Setting ErrorStatusCode then builds a "code; reason phrase" message
 * and, for 400, 401, 403 and 404, replaces Summary, Details or both. Each Show* property turns a
 * non-empty or non-null value into a flag the view can test, and ShowLoginButton is true only for
 * status 401.
 */
using Microsoft.AspNetCore.WebUtilities;
using System;

namespace ManagementServer.Web.Razor.Models
{
    public class ErrorViewModel
    {
        private int? errorStatusCode;

        public ErrorViewModel()
        {
            Summary = "Something isn't right";
            Details = "It's not you, it's us.";
            Action = "If the issue persists, please contact the server administrator.";
        }

        public string Summary { get; private set; }

        public string Details { get; private set; }

        public string Action { get; private set; }

        public string RequestId { get; set; }

        public bool ShowRequestId => !string.IsNullOrEmpty(RequestId);

        public int? ErrorStatusCode
        {
            get => errorStatusCode;
            // Setting null stores null and returns before any text changes, so an earlier message
            // and any replaced texts stay as they were. For example, 404 gives the message "404;
            // Not Found" and the page-not-found summary and details.
            set
            {
                errorStatusCode = value;

                if (!errorStatusCode.HasValue)
                    return;

                var reasonPhrase = ReasonPhrases.GetReasonPhrase(errorStatusCode.Value);
                ErrorStatusCodeMessage = $"{errorStatusCode}; {reasonPhrase}";

                switch(errorStatusCode.Value)
                {
                    // For 400 only Details changes, and Summary keeps the constructor's default.
                    // Codes outside these four cases, such as 500, keep both defaults but still
                    // get a message.
                    case 400:
                        Details = "I can't understand your request.";
                        break;
                    case 401:
                        Summary = "Not authorized";
                        Details = "I don't have permission to show you that. You may need to log in as a different user.";
                        break;
                    case 403:
                        Summary = "Not allowed";
                        Details = "I don't have permission to show you that.";
                        break;
                    case 404:
                        Summary = "Page not found";
                        Details = "I can't find the page you're looking for.";
                        break;
                }
            }
        }

        public string ErrorStatusCodeMessage { get; private set; }

        public bool ShowErrorStatusCodeMessage => !string.IsNullOrEmpty(ErrorStatusCodeMessage);

        public string OriginalURL { get; set; }

        public bool ShowOriginalURL => !string.IsNullOrEmpty(OriginalURL);

        public string ErrorMessage { get; set; }

        public bool ShowErrorMessage => !string.IsNullOrEmpty(ErrorMessage);

        public Uri Referer { get; set; }

        public bool ShowBackButton => Referer != null;

        /// <summary>
        /// Compares the nullable code with 401, so a null code gives false.
        /// </summary>
        public bool ShowLoginButton => ErrorStatusCode == 401;

        public Microsoft.AspNetCore.Mvc.ModelBinding.ModelStateDictionary ModelState { get; set; }
    }
}
