/*
 * Creates a working IHtmlHelper from a view data dictionary when no view is rendering. The
 * constructor takes the same MVC services a view's helper gets, and HtmlHelper pairs them with a
 * ViewContext built on the current action. The helper must be requested while an action runs,
 * because the context comes from the action context accessor.
 */
using System.IO;
using System.Text.Encodings.Web;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewEngines;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Mvc.ViewFeatures.Buffers;

namespace ManagementServer.Web.Helpers
{
    /// <summary>
    /// Builds an HTML helper outside a view, bound to the current action, for formatting values as the views
    /// display them.
    /// </summary>
    public class HelperGenerator
    {
        private readonly IHtmlGenerator htmlGenerator;
        private readonly ICompositeViewEngine compositeViewEngine;
        private readonly IModelMetadataProvider modelMetadataProvider;
        private readonly IViewBufferScope viewBufferScope;
        private readonly HtmlEncoder htmlEncoder;
        private readonly UrlEncoder urlEncoder;
        private readonly IActionContextAccessor actionContextAccessor;

        public HelperGenerator(IHtmlGenerator htmlGenerator, ICompositeViewEngine compositeViewEngine, IModelMetadataProvider modelMetadataProvider,
            IViewBufferScope viewBufferScope, HtmlEncoder htmlEncoder, UrlEncoder urlEncoder, IActionContextAccessor actionContextAccessor)
        {
            this.htmlGenerator = htmlGenerator;
            this.compositeViewEngine = compositeViewEngine;
            this.modelMetadataProvider = modelMetadataProvider;
            this.viewBufferScope = viewBufferScope;
            this.htmlEncoder = htmlEncoder;
            this.urlEncoder = urlEncoder;
            this.actionContextAccessor = actionContextAccessor;
        }

        public IHtmlHelper<TModel> HtmlHelper<TModel>(ViewDataDictionary<TModel> viewData, ITempDataDictionary tempData, ModelExpressionProvider modelExpressionProvider)
        {
            var htmlHelper = new HtmlHelper<TModel>(htmlGenerator, compositeViewEngine, modelMetadataProvider, viewBufferScope, htmlEncoder, urlEncoder, modelExpressionProvider);
            // The ViewContext needs a view and a writer; NoView and TextWriter.Null fill those
            // places. Anything the helper writes to the context is discarded, so only its returned
            // values matter.
            var viewContext = new ViewContext(actionContextAccessor.ActionContext, new NoView(), viewData, tempData, TextWriter.Null, new HtmlHelperOptions());
            // Contextualize binds the helper to that ViewContext; without it the helper has no
            // view data or action to work with.
            htmlHelper.Contextualize(viewContext);
            return htmlHelper;
        }

        /// <summary>
        /// A view with an empty path that renders nothing.
        /// </summary>
        private class NoView : IView
        {
            public string Path => string.Empty;

            public Task RenderAsync(ViewContext context) => Task.CompletedTask;
        }
    }
}
