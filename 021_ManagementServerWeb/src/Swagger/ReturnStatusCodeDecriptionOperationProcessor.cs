/*
 * Rewrites response descriptions in the generated OpenAPI document using the Description of the
 * custom ProducesResponseAttribute entries found in each endpoint's metadata. Responses are
 * matched to attributes by status code, and any description generated earlier is kept after the
 * new text.
 */
using System.Collections.Generic;
using System.Linq;

using Microsoft.AspNetCore.Http;

using Namotion.Reflection;

using NJsonSchema;

using NSwag;
using NSwag.Generation.AspNetCore;
using NSwag.Generation.Processors;
using NSwag.Generation.Processors.Contexts;


namespace ManagementServer.Web.Swagger
{
    public class ReturnStatusCodeDecriptionOperationProcessor : IOperationProcessor
    {
        #region IOperationProcessor Members

        /// <summary>
        /// Always returns true, so the operation stays in the document; Apply only edits
        /// descriptions.
        /// </summary>
        public bool Process(OperationProcessorContext context)
        {
            Apply(context);
            return true;
        }

        #endregion IOperationProcessor Members

        private static void Apply(OperationProcessorContext context)
        {
            // Non-ASP.NET Core contexts, or ones without an action descriptor, leave the operation
            // unchanged.
            var actionDescriptor = (context as AspNetCoreOperationProcessorContext)?.ApiDescription?.ActionDescriptor;
            if (actionDescriptor == null)
                return;

            // Reads EndpointMetadata by reflection; if it is absent, the null default ends
            // processing.
            var metadata = actionDescriptor.TryGetPropertyValue("EndpointMetadata", default(IList<object>));
            if (metadata == null)
                return;

            var producesResponseAttributes = metadata
                .OfType<Attributes.ProducesResponseAttribute>()
                .ToList();

            if (producesResponseAttributes.Any() == false)
            {
                return;
            }

            foreach (var operationResponse in context.OperationDescription.Operation.Responses)
            {
                // Response keys are strings, so the status code is compared as text: 404 matches
                // "404".
                foreach (var producesResponseAttribute in producesResponseAttributes.Where(x => x.StatusCode.ToString() == operationResponse.Key))
                {
                    if (string.IsNullOrEmpty(producesResponseAttribute.Description) == false)
                    {
                        var knownResponse = operationResponse.Value;
                        var generatedDescription = knownResponse.Description;

                        // An attribute "Not found" with generated "Resource missing" gives "Not
                        // found: Resource missing".
                        knownResponse.Description = producesResponseAttribute.Description;
                        if (string.IsNullOrEmpty(generatedDescription) == false)
                        {
                            knownResponse.Description += $": {generatedDescription}";
                        }
                    }
                }
            }
        }
    }
}
