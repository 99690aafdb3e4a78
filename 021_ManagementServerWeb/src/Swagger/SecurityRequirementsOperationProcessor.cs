/*
 * Appends a Permissions section to an operation's description, listing the roles required by the
 * Authorize attributes in the action's endpoint metadata. Actions marked AllowAnonymous, actions
 * without a role-bearing Authorize attribute, and non-ASP.NET Core contexts are left as they are.
 * The added text is HTML, with each role shown in backticks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.AspNetCore.Authorization;

using Namotion.Reflection;

using NJsonSchema;

using NSwag;
using NSwag.Generation.AspNetCore;
using NSwag.Generation.Processors;
using NSwag.Generation.Processors.Contexts;


namespace ManagementServer.Web.Swagger
{
    public class SecurityRequirementsOperationProcessor : IOperationProcessor
    {
        #region IOperationProcessor Members

        public bool Process(OperationProcessorContext context)
        {
            Apply(context);
            return true;
        }

        #endregion IOperationProcessor Members

        private static void Apply(OperationProcessorContext context)
        {
            var actionDescriptor = (context as AspNetCoreOperationProcessorContext)?.ApiDescription?.ActionDescriptor;
            if (actionDescriptor == null)
                return;

            var metadata = actionDescriptor.TryGetPropertyValue("EndpointMetadata", default(IList<object>));
            if (metadata == null)
                return;

            var anonymousAllowed = metadata.OfType<AllowAnonymousAttribute>().Any();
            if (anonymousAllowed)
            {
                return;
            }

            // Distinct drops attributes that are equal by field values, so an identical Roles
            // string repeated across attributes is listed once. Attributes with a policy or scheme
            // but no Roles are skipped.
            var authorizeAttributes = metadata
                .OfType<AuthorizeAttribute>()
                .Distinct()
                .Where(attr => attr.Roles != null)
                .ToList();

            if (authorizeAttributes.Any() == false)
            {
                return;
            }

            var operation = context.OperationDescription.Operation;
            if (string.IsNullOrEmpty(operation.Description) == false)
            {
                operation.Description += "<br/>";
            }
            operation.Description += "<h2>Permissions</h2>";

            for (var index = 0; index < authorizeAttributes.Count; index++)
            {
                var authorizeAttribute = authorizeAttributes.ElementAt(index);
                // Roles are split on commas without trimming, then deduplicated and sorted.
                // "Write,Read,Write" gives Read then Write, while "Read, Write" keeps the leading
                // space in " Write".
                var roles = authorizeAttribute.Roles.Split(',').Distinct().OrderBy(x => x);
                if (roles.Any() == false)
                {
                    continue;
                }
                // The first attribute opens the list and later ones begin with "And", because
                // ASP.NET Core requires every Authorize attribute to pass, while any one role
                // inside a single Roles string is enough.
                var message = index == 0
                    ? roles.Count() == 1
                        ? "Authorized for users having the following permission:"
                        : "Authorized for users having one of the following permissions:"
                    : roles.Count() == 1
                        ? "<br/><br/>" + "And the following permission:"
                        : "<br/><br/>" + "And one of the following permissions:"
                    ;
                operation.Description += (message + "<br/><br/>");
                operation.Description += string.Join("<br/>", roles.Select(x => $"`{x}`"));
            }
        }
    }
}
