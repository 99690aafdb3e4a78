/*
 * Moves the JSON body of error responses to the application/problem+json media type in each
 * generated operation. Only responses keyed as 4xx, 5xx or default are touched. The same
 * media-type object, schema included, is re-registered under the new key.
 */
using System;

using Microsoft.AspNetCore.Http;

using NJsonSchema;

using NSwag;
using NSwag.Generation.Processors;
using NSwag.Generation.Processors.Contexts;


namespace ManagementServer.Web.Swagger
{
    public class ProblemDetailsContentTypeOperationProcessor : IOperationProcessor
    {
        private const string ApplicationJsonMediaType = "application/json";
        private const string ApplicationProblemJsonMediaType = "application/problem+json";

        #region IOperationProcessor Members

        public bool Process(OperationProcessorContext operationProcessorContext)
        {
            foreach (var operationResponse in operationProcessorContext.OperationDescription.Operation.Responses)
            {
                // The key is the status code as text, so "404" and "500" match by their first
                // digit, while "200" or "302" are skipped.
                if (operationResponse.Key.StartsWith("4") == false
                    &&
                    operationResponse.Key.StartsWith("5") == false
                    &&
                    operationResponse.Key.Equals("default") == false)
                {
                    continue;
                }
                if (operationResponse.Value.Content.ContainsKey(ApplicationJsonMediaType))
                {
                    var mediaType = operationResponse.Value.Content[ApplicationJsonMediaType];
                    // Removing before adding leaves a single entry: a 404 response with
                    // application/json ends up with only application/problem+json.
                    operationResponse.Value.Content.Remove(ApplicationJsonMediaType);
                    operationResponse.Value.Content.Add(ApplicationProblemJsonMediaType, mediaType);
                }
            }
            return true;
        }

        #endregion IOperationProcessor Members
    }
}
