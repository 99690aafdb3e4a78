/*
 * Begins an HTML form whose target carries over the current request's query string. Every overload
 * reads Request.Query, turns it into route values with AsRouteValueDictionary, and hands those to
 * the standard BeginForm. Route values that do not fit the route template are emitted as query
 * parameters, so the posted URL keeps the original query. The returned object must be disposed,
 * usually with a using block in the view, to write the closing form tag.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Routing;
using System;

namespace ManagementServer.Web.Extensions
{
    public static class FormExtensions
    {
        /// <summary>
        /// With no action or controller given, the form posts back to the current action.
        /// </summary>
        public static IDisposable BeginFormQueryString(this IHtmlHelper helper)
        {
            var queryParams = helper.ViewContext.HttpContext.Request.Query;
            RouteValueDictionary routeValues = queryParams.AsRouteValueDictionary();

            return HtmlHelperFormExtensions.BeginForm(helper, routeValues);
        }

        /// <summary>
        /// Passing default for both action and controller targets the current action. The attribute
        /// object is converted with ToDictionary, and antiforgery is forced on with true.
        /// </summary>
        public static IDisposable BeginFormQueryString(this IHtmlHelper helper, object htmlAttributes)
        {
            var queryParams = helper.ViewContext.HttpContext.Request.Query;
            RouteValueDictionary routeValues = queryParams.AsRouteValueDictionary();

            return helper.BeginForm(default, default, routeValues, FormMethod.Post, true, htmlAttributes.ToDictionary());
        }

        /// <summary>
        /// Method and antiforgery are left to the defaults of HtmlHelperFormExtensions.BeginForm.
        /// </summary>
        public static IDisposable BeginFormQueryString(this IHtmlHelper helper, string action, string controller)
        {
            var queryParams = helper.ViewContext.HttpContext.Request.Query;
            RouteValueDictionary routeValues = queryParams.AsRouteValueDictionary();

            return HtmlHelperFormExtensions.BeginForm(helper, action, controller, routeValues);
        }

        public static IDisposable BeginFormQueryString(this IHtmlHelper helper, string action, string controller, FormMethod method)
        {
            var queryParams = helper.ViewContext.HttpContext.Request.Query;
            RouteValueDictionary routeValues = queryParams.AsRouteValueDictionary();

            return HtmlHelperFormExtensions.BeginForm(helper, action, controller, routeValues, method);
        }

        /// <summary>
        /// The caller's routeValues are passed to AsRouteValueDictionary along with the query
        /// collection, so both feed the form's route values.
        /// </summary>
        public static IDisposable BeginFormQueryString(this IHtmlHelper helper, string action, string controller, object routeValues)
        {
            var queryParams = helper.ViewContext.HttpContext.Request.Query;
            RouteValueDictionary routeValuesDictionary = queryParams.AsRouteValueDictionary(routeValues);

            return HtmlHelperFormExtensions.BeginForm(helper, action, controller, routeValuesDictionary);
        }

        /// <summary>
        /// This overload lets the caller choose the HTTP method while still forcing the antiforgery
        /// token.
        /// </summary>
        public static IDisposable BeginFormQueryString(this IHtmlHelper helper, string action, string controller, FormMethod method, object htmlAttributes)
        {
            var queryParams = helper.ViewContext.HttpContext.Request.Query;
            RouteValueDictionary routeValues = queryParams.AsRouteValueDictionary();

            return helper.BeginForm(action, controller, routeValues, method, true, htmlAttributes.ToDictionary());
        }

        /// <summary>
        /// The method is fixed to Post, and the antiforgery token is forced on.
        /// </summary>
        public static IDisposable BeginFormQueryString(this IHtmlHelper helper, string action, string controller, object routeValues, object htmlAttributes)
        {
            var queryParams = helper.ViewContext.HttpContext.Request.Query;
            RouteValueDictionary routeValuesDictionary = queryParams.AsRouteValueDictionary(routeValues);

            return helper.BeginForm(action, controller, routeValuesDictionary, FormMethod.Post, true, htmlAttributes.ToDictionary());
        }

        /// <summary>
        /// This is the only overload that returns MvcForm instead of IDisposable. It combines query
        /// values, caller route values, method and attributes.
        /// </summary>
        public static MvcForm BeginFormQueryString(this IHtmlHelper helper, string action, string controller, object routeValues, FormMethod method, object htmlAttributes)
        {
            var queryParams = helper.ViewContext.HttpContext.Request.Query;
            RouteValueDictionary routeValuesDictionary = queryParams.AsRouteValueDictionary(routeValues);

            return helper.BeginForm(action, controller, routeValuesDictionary, method, true, htmlAttributes.ToDictionary());
        }
    }
}
