/*
 * Declares JSON as the response content type, optionally with extra types, except when the result
 * carries ProblemDetails. Before each result runs, OnResultExecuting leaves a result whose value
 * is ProblemDetails with its own content type and otherwise applies the base attribute's
 * content-type selection.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using System;

namespace ManagementServer.Web.Attributes
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class ProducesJsonAttribute : ProducesAttribute
    {
        public ProducesJsonAttribute() : base(contentType: "application/json")
        {
        }

        public ProducesJsonAttribute(string contentType, params string[] additionalContentTypes) : base(contentType, additionalContentTypes)
        {
        }

        public override void OnResultExecuting(ResultExecutingContext context)
        {
            if (context.Result is ObjectResult objectResult && objectResult.Value is ProblemDetails)
            {
                return; //Do not override problem content type, by design
            }

            base.OnResultExecuting(context);
        }
    }
}
