/*
 * Declares that an action or controller may answer with application/json or
 * application/problem+json, and keeps its base class's pass-through for ProblemDetails results.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace ManagementServer.Web.Attributes
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class ProducesJsonAndProblemJsonAttribute : ProducesJsonAttribute
    {
        public ProducesJsonAndProblemJsonAttribute() : base("application/json", "application/problem+json") { }
    }
}
