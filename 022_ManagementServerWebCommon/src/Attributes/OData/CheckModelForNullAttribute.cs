/*
 * Web API action filter that rejects a request with 400 Bad Request before the action runs when a
 * predicate over the bound action arguments returns true. By default the predicate fires when any
 * argument value is null, but a custom predicate can be passed in instead.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using System.Web.Http.ModelBinding;

namespace ManagementServer.Web.Common.Attributes.OData
{
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public class CheckModelForNullAttribute : ActionFilterAttribute
    {
        private readonly Func<Dictionary<string, object>, bool> validate;

        public CheckModelForNullAttribute()
            : this(arguments => arguments.ContainsValue(null))
        {
        }

        public CheckModelForNullAttribute(Func<Dictionary<string, object>, bool> checkCondition)
        {
            this.validate = checkCondition;
        }

        public override void OnActionExecuting(HttpActionContext actionContext)
        {
            // Setting Response short-circuits the pipeline, so the action method is not invoked.
            if (this.validate(actionContext.ActionArguments))
            {
                actionContext.Response = actionContext.Request
                    .CreateErrorResponse(
                        HttpStatusCode.BadRequest,
                        "The argument cannot be null");
            }

        }
    }
}
