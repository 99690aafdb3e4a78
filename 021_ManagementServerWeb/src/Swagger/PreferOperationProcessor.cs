/*
 * Adds an optional Prefer request header to the OpenAPI description of mutating operations on
 * OData controllers. The header documents return=minimal as its example and return=representation
 * as its schema default. Operations on other controllers, and read operations, pass through
 * untouched. Every path returns true, which keeps the operation in the generated document.
 */
using System;

using Microsoft.AspNet.OData;

using NJsonSchema;

using NSwag;
using NSwag.Generation.Processors;
using NSwag.Generation.Processors.Contexts;


namespace ManagementServer.Web.Swagger
{
    public class PreferOperationProcessor : IOperationProcessor
    {
        #region IOperationProcessor Members

        public bool Process(OperationProcessorContext context)
        {
            if (typeof(ODataController).IsAssignableFrom(context.ControllerType) == false)
            {
                return true;
            }
            string httpMethod = context.OperationDescription.Method;
            if (IsMutation(httpMethod) == false)
            {
                return true;
            }
            context.OperationDescription.Operation.Parameters.Add(
                new OpenApiParameter
                {
                    Name = "Prefer",
                    Kind = OpenApiParameterKind.Header,
                    Description = "Apply a preference for the response (return=minimal|representation)",
                    Example = "return=minimal",
                    Schema = new JsonSchema
                    {
                        Type = JsonObjectType.String,
                        Default = "return=representation"
                    }
                }
            );
            return true;
        }

        #endregion IOperationProcessor Members

        /// <summary>
        /// The comparison is exact and case-sensitive, so only the lowercase names post, put, patch
        /// and delete count; "get", for example, returns false and gets no header.
        /// </summary>
        private static bool IsMutation(string httpMethod)
        {
            return
                httpMethod == "post"
                ||
                httpMethod == "put"
                ||
                httpMethod == "patch"
                ||
                httpMethod == "delete"
            ;
        }
    }
}
