using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.ApiClient;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;
using ManagementServer.Web.Razor.Exceptions;

namespace ManagementServer.Web.Razor.Components
{
    /// <summary>
    /// Shows one error at a time in a modal window and cascades itself to its children so they can
    /// report exceptions here instead of crashing the page.
    /// </summary>
    public class CustomErrorBoundary : ComponentBase, IErrorHandler
    {
        [Inject]
        public ILogger<CustomErrorBoundary> Logger { get; set; }

        [CascadingParameter]
        public Telerik.Blazor.DialogFactory Dialogs { get; set; }

        [Parameter]
        public string ContactUrl { get; set; }

        [Parameter]
        public bool DetailedErrors { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        private string title;
        private string message;
        private string exception;
        private bool windowVisible = false;

        /// <summary>
        /// Logs the error first, then fills the dialog; ProblemDetails errors get their title,
        /// type, detail and trace id gathered into the message.
        /// </summary>
        public async Task ProcessErrorAsync(string title, Exception ex)
        {
            Logger.LogError(ex, title);
            if (ex is ApiException<ProblemDetails> apiEx)
            {
                await ProcessApiExceptionProblemDetailsErrorAsync(title, apiEx.Message, apiEx);
            }
            else
            {
                // The message is encoded here because the dialog renders it as raw markup.
                await ProcessErrorAsync(title, WebUtility.HtmlEncode(ex.Message), ex);
            }
        }

        public async Task ProcessErrorAsync(Exception ex)
        {
            // Order matters: a more specific case must come before any general one it derives
            // from, or the general case takes it first.
            switch (ex)
            {
                case NotFoundException nfe:
                    await ProcessErrorAsync("Not found", nfe);
                    break;
                case ApplicationException ae:
                    await ProcessErrorAsync("Error", ae);
                    break;
                case ApiException<ProblemDetails> apiEx:
                    await ProcessErrorAsync(apiEx);
                    break;
                case ApiException<ValidationProblemDetails> validationEx:
                    await ProcessErrorAsync(validationEx);
                    break;
                case AggregateException aggregateEx:
                    // Only the first inner exception is shown; the rest are dropped. An aggregate
                    // with no inner exceptions makes First() throw.
                    await ProcessErrorAsync(aggregateEx.InnerExceptions.First());
                    break;
                default:
                    await ProcessErrorAsync("An unexpected error occurred", ex);
                    break;
            }
        }

        /// <summary>
        /// Builds an HTML message from the validation errors, one line per description, with each
        /// key as a heading and its lines indented by four non-breaking spaces. An empty key lists
        /// its descriptions without heading or indent.
        /// </summary>
        private async Task ProcessErrorAsync(ApiException<ValidationProblemDetails> ex)
        {
            var result = ex.Result;
            var title = result.Title ?? "Something isn't right";
            // Every piece taken from the server is encoded before it is joined with the markup
            // this method adds, so only the line breaks and spaces are live HTML.
            var message = WebUtility.HtmlEncode(result.Detail);
            foreach (var error in result.Errors)
            {
                int leftMargin = 0;
                if (!string.IsNullOrEmpty(error.Key))
                {
                    message += $"{WebUtility.HtmlEncode(error.Key)}:<br/>";
                    leftMargin = 4;
                }
                foreach (var description in error.Value)
                {
                    message += string.Concat(Enumerable.Repeat("&nbsp;", leftMargin)) + WebUtility.HtmlEncode(description) + "<br/>";
                }
            }
            await ProcessErrorAsync(title, message, ex);
        }

        private async Task ProcessErrorAsync(ApiException<ProblemDetails> ex)
        {
            var result = ex.Result;
            // 401, 403 and 404 get fixed friendly titles; the server's Detail still replaces the
            // fixed message when present.
            var errorMap = new Dictionary<int, Tuple<string, string>>() {
                    {401, Tuple.Create("Not authorized", "I don't have permission to show this.")},
                    {403, Tuple.Create("Not allowed", "I don't have permission to show this.")},
                    {404, Tuple.Create("Not found", "I can't find the page you're looking for.")},
                };
            string title, message;
            if (!errorMap.ContainsKey(ex.StatusCode))
            {
                title = result.Title ?? "Something isn't right";
                message = result.Detail ?? "It's not you, it's us.";
            }
            else
            {
                title = errorMap[ex.StatusCode].Item1;
                message = result.Detail ?? errorMap[ex.StatusCode].Item2;
            }
            await ProcessErrorAsync(title, WebUtility.HtmlEncode(message), ex);
        }

        private async Task ProcessApiExceptionProblemDetailsErrorAsync(string title, string message, ApiException<ProblemDetails> ex)
        {
            var result = ex.Result;
            // Distinct removes repeats, for example when the exception message equals the Title,
            // and empty parts are dropped afterwards, so the Instance line shows only when an
            // Instance exists.
            var errorGroup = string.Join(Environment.NewLine, new string[] { message, result.Title, result.Type, result.Detail, String.IsNullOrEmpty(result.Instance) ? String.Empty : "Error Trace Identifier: " + result.Instance }.Distinct().Where(x => !string.IsNullOrEmpty(x)));
            await ProcessErrorAsync(title, WebUtility.HtmlEncode(errorGroup), ex);
        }

        /// <summary>
        /// Every path ends here with a message that is already HTML-encoded; the dialog renders it
        /// unescaped.
        /// </summary>
        private async Task ProcessErrorAsync(string title, string message, Exception ex)
        {
            this.title   = title;
            this.message = message;
            this.exception = ex?.ToString();
            this.windowVisible = true;
            // InvokeAsync moves the re-render onto the renderer's context, because errors may be
            // reported from other threads.
            await InvokeAsync(StateHasChanged);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Telerik.Blazor.Components.TelerikWindow>(0);
            builder.AddAttribute(1, "Class", "error-ui alert alert-warning alert-dismissible");
            builder.AddAttribute(2, "Modal", true);
            builder.AddAttribute(3, "Centered", true);
            builder.AddAttribute(4, "Draggable", true);
            builder.AddAttribute(5, "Visible", windowVisible);
            // Keeps windowVisible in step when the user closes the window, so the next error can
            // open it again.
            builder.AddAttribute(6, "VisibleChanged", EventCallback.Factory.Create<bool>(this, visible => windowVisible = visible));
            builder.AddAttribute(7, "WindowTitle", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.AddMarkupContent(8, "<span><i class=\"fas fa-exclamation-circle\"></i></span>&nbsp;");
                titleBuilder.OpenElement(9, "div");
                titleBuilder.AddAttribute(10, "id", "blazor-error-title");
                titleBuilder.OpenElement(11, "strong");
                titleBuilder.AddContent(12, " ");
                titleBuilder.AddContent(13, title);
                titleBuilder.CloseElement();
                titleBuilder.CloseElement();
            }));
            builder.AddAttribute(14, "WindowActions", (RenderFragment)(actionsBuilder =>
            {
                actionsBuilder.OpenComponent<Telerik.Blazor.Components.WindowAction>(15);
                actionsBuilder.AddAttribute(16, "Name", "Close");
                actionsBuilder.CloseComponent();
            }));
            builder.AddAttribute(17, "WindowContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenElement(18, "div");
                contentBuilder.AddAttribute(19, "class", "contentWrapper");

                contentBuilder.OpenElement(20, "div");
                contentBuilder.AddAttribute(21, "class", "WindowContent");
                contentBuilder.OpenElement(22, "p");
                contentBuilder.AddAttribute(23, "id", "blazor-error-message");
                // Newlines are turned into line breaks after encoding; the encoder does not escape
                // them, so they survive until this point.
                contentBuilder.AddContent(24, new MarkupString(message.Replace(Environment.NewLine, "<br />")));
                contentBuilder.CloseElement();
                // The full exception text, stack trace included, is shown only when DetailedErrors
                // is set.
                if (DetailedErrors && !string.IsNullOrEmpty(exception))
                {
                    contentBuilder.OpenComponent<MatBlazor.MatAccordion>(25);
                    contentBuilder.AddAttribute(26, "ChildContent", (RenderFragment)(accordionBuilder =>
                    {
                        accordionBuilder.OpenComponent<MatBlazor.MatExpansionPanel>(27);
                        accordionBuilder.AddAttribute(28, "ChildContent", (RenderFragment)(panelBuilder =>
                        {
                            panelBuilder.OpenComponent<MatBlazor.MatExpansionPanelSummary>(29);
                            panelBuilder.AddAttribute(30, "ChildContent", (RenderFragment)(summaryBuilder =>
                            {
                                summaryBuilder.OpenComponent<MatBlazor.MatExpansionPanelHeader>(31);
                                summaryBuilder.AddAttribute(32, "ChildContent", (RenderFragment)(headerBuilder => headerBuilder.AddContent(33, "Exception Details")));
                                summaryBuilder.CloseComponent();
                            }));
                            panelBuilder.CloseComponent();

                            panelBuilder.OpenComponent<MatBlazor.MatExpansionPanelDetails>(34);
                            panelBuilder.AddAttribute(35, "ChildContent", (RenderFragment)(detailsBuilder =>
                            {
                                detailsBuilder.OpenComponent<MudBlazor.MudContainer>(36);
                                detailsBuilder.AddAttribute(37, "Style", "overflow-y: scroll");
                                detailsBuilder.AddAttribute(38, "ChildContent", (RenderFragment)(containerBuilder =>
                                {
                                    containerBuilder.OpenComponent<MudBlazor.MudText>(39);
                                    containerBuilder.AddAttribute(40, "id", "blazor-exception-stack-trace");
                                    containerBuilder.AddAttribute(41, "Style", "white-space: pre-wrap;");
                                    containerBuilder.AddAttribute(42, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(43, exception)));
                                    containerBuilder.CloseComponent();
                                }));
                                detailsBuilder.CloseComponent();
                            }));
                            panelBuilder.CloseComponent();
                        }));
                        accordionBuilder.CloseComponent();
                    }));
                    contentBuilder.CloseComponent();
                }
                contentBuilder.CloseElement();

                contentBuilder.OpenElement(44, "div");
                contentBuilder.AddAttribute(45, "class", "WindowFooter");
                contentBuilder.OpenElement(46, "p");
                contentBuilder.AddContent(47, "If the issue persists, please ");
                contentBuilder.OpenElement(48, "a");
                contentBuilder.AddAttribute(49, "href", ContactUrl);
                contentBuilder.AddContent(50, "contact the server administrator");
                contentBuilder.CloseElement();
                contentBuilder.AddContent(51, " and describe the error.");
                contentBuilder.CloseElement();
                contentBuilder.CloseElement();

                contentBuilder.CloseElement();
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(52, "<style>\n    .contentWrapper {\n        overflow: auto;\n        max-height: 500px;\n    }\n\n    .WindowFooter {\n        border-width: 1px 0 0 0;\n        border-style: solid;\n        border-color: #dee2e6;\n    }\n\n    .WindowContent {\n        padding-bottom: 40px;\n    }\n</style>\n");

            // IsFixed tells Blazor that the cascaded value never changes, so children are not
            // re-rendered each time the dialog state changes.
            builder.OpenComponent<CascadingValue<CustomErrorBoundary>>(53);
            builder.AddAttribute(54, "Value", this);
            builder.AddAttribute(55, "IsFixed", true);
            builder.AddAttribute(56, "ChildContent", ChildContent);
            builder.CloseComponent();
        }
    }
}
