/*
 * Declares that an action answers HTTP 200 with a body of the given type, and labels that response
 * with a JSON content type and the description Success.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using System;

namespace ManagementServer.Web.Attributes
{
    public class ProducesODataStatus200OKResponseAttribute : ProducesResponseAttribute
    {
        public ProducesODataStatus200OKResponseAttribute(Type type) : base(type, StatusCodes.Status200OK)
        {
            ContentType = "application/json";
            Description = "Success";
        }
    }
}
