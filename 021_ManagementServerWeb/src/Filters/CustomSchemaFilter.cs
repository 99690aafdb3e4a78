/*
 * Removes unwanted schema definitions from the generated OpenAPI document. Whenever the schema
 * generator runs this filter, it deletes from the shared schema repository every schema whose
 * registered name is in a fixed list of reflection, HTTP, security, threading and OData type
 * names. The only state the filter holds is that list, so the outcome depends only on which
 * schemas are in the repository at the moment of the call.
 */
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ManagementServer.Web.Filters
{
    /// <summary>
    /// Implements Swashbuckle's ISchemaFilter, which the generator calls once for each schema it
    /// produces.
    /// </summary>
    public class CustomSchemaFilter : ISchemaFilter
    {
        /// <summary>
        /// Names are compared exactly and case-sensitively against repository keys, so each entry
        /// must match the schema ID the generator actually assigns. One such ID is the flattened
        /// generic name StringStringKeyValuePair. A key spelled httpRequest would not be removed.
        /// </summary>
        readonly String[] excludedKeys = new String[] {
 "MemberTypes",
            "MethodAttributes",
            "MethodImplAttributes",
            "CallingConventions",
            "IntPtr",
            "RuntimeMethodHandle",
            "MethodBase",
            "GenericParameterAttributes",
            "TypeAttributes",
            "LayoutKind",
            "StructLayoutAttribute",
            "RuntimeTypeHandle",
            "EventAttributes",
            "ParameterAttributes",
            "MemberInfo",
            "ParameterInfo",
            "ICustomAttributeProvider",
            "MethodInfo",
            "EventInfo",
            "FieldAttributes",
            "RuntimeFieldHandle",
            "FieldInfo",
            "PropertyAttributes",
            "PropertyInfo",
            "TypeInfo",
            "SecurityRuleSet",
            "Assembly",
            "ModuleHandle",
            "Module",
            "ConstructorInfo",
            "CustomAttributeTypedArgument",
            "CustomAttributeNamedArgument",
            "CustomAttributeData",
            "Type",
            "TypeObjectKeyValuePair",
            "Stream",
            "PipeWriter",
            "IResponseCookies",
            "HttpResponse",
            "AddressFamily",
            "IPAddress",
            "KeySizes",
            "AsymmetricAlgorithm",
            "Oid",
            "X500DistinguishedName",
            "AsnEncodedData",
            "PublicKey",
            "X509Certificate2",
            "ConnectionInfo",
            "WebSocketManager",
            "ClaimsIdentity",
            "Claim",
            "IIdentity",
            "ClaimsPrincipal",
            "IServiceProvider",
            "SafeWaitHandle",
            "WaitHandle",
            "CancellationToken",
            "ISession",
            "HttpContext",
            "HostString",
            "PathString",
            "QueryString",
            "StringStringValuesKeyValuePair",
            "StringStringKeyValuePair",
            "PipeReader",
            "HttpRequest",
            "DefaultQuerySettings",
            "EdmSchemaElementKind",
            "IEdmSchemaElement",
            "EdmTypeKind",
            "IEdmType",
            "IEdmTypeReference",
            "IEdmTerm",
            "IEdmVocabularyAnnotatable",
            "EdmExpressionKind",
            "IEdmExpression",
            "IEdmVocabularyAnnotation",
            "IEdmDirectValueAnnotationsManager",
            "EdmContainerElementKind",
            "IEdmEntityContainerElement",
            "IEdmEntityContainer",
            "IEdmModel",
            "EdmOnDeleteAction",
            "IEdmStructuralProperty",
            "EdmReferentialConstraintPropertyPair",
            "IEdmReferentialConstraint",
            "IEdmNavigationProperty",
            "IEdmPathExpression",
            "IEdmNavigationPropertyBinding",
            "IEdmNavigationSource",
            "ODataPathSegment",
            "ODataPath",
            "ODataQueryContext",
            "ODataRawQueryOptions",
            "SelectExpandQueryValidator",
            "SelectItem",
            "SelectExpandClause",
            "SelectExpandQueryOption",
            "TransformationNodeKind",
            "TransformationNode",
            "ApplyClause",
            "ApplyQueryOption",
            "FilterQueryValidator",
            "QueryNodeKind",
            "SingleValueNode",
            "RangeVariable",
            "FilterClause",
            "FilterQueryOption",
            "OrderByDirection",
            "OrderByNode",
            "OrderByQueryValidator",
            "OrderByClause",
            "OrderByQueryOption",
            "SkipQueryValidator",
            "SkipQueryOption",
            "SkipTokenQueryValidator",
            "HandleNullPropagationOption",
            "ODataQuerySettings",
            "SkipTokenQueryOption",
            "TopQueryValidator",
            "TopQueryOption",
            "CountQueryValidator",
            "CountQueryOption",
            "ODataQueryValidator",
            "ETag",
            "ODataQueryOptions",
            "Void" };

        /// <summary>
        /// The schema passed in is left alone. Instead the method sweeps the whole repository, so
        /// one call clears every listed entry present at that moment. Entries registered after the
        /// call stay until a later call runs.
        /// </summary>
        public void Apply(OpenApiSchema schema, SchemaFilterContext context)
        {
            // For example, with the keys Order, HttpRequest and CancellationToken in the
            // repository, the filter selects HttpRequest and CancellationToken and keeps Order. An
            // empty repository, or one holding no listed names, causes no removals.
            foreach (String r in context.SchemaRepository.Schemas.Keys.Where((String r) => excludedKeys.Contains(r)))
            {
                // Removal is by key only. Other schemas that point at a removed name through a
                // reference are not rewritten here.
                context.SchemaRepository.Schemas.Remove(r);
            }
        }
    }
}
