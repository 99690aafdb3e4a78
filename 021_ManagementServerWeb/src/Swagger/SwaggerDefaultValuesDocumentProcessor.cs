/*
 * Post-processes the whole generated OpenAPI document in a fixed sequence. It folds query-string
 * paths into their base path, sorts paths and schemas by key, and adds descriptions and defaults
 * for api-version and the OData query options. It then renames path keys and request bodies, and
 * renumbers clashing operation ids. Sorting runs after the fold so that newly added base paths
 * land in sorted position.
 */
using System.Collections.Generic;
using System.Linq;

using NJsonSchema;

using NSwag;
using NSwag.Generation.Processors;
using NSwag.Generation.Processors.Contexts;


namespace ManagementServer.Web.Swagger
{
    public class SwaggerDefaultValuesDocumentProcessor : IDocumentProcessor
    {
        #region IDocumentProcessor Members

        public void Process(DocumentProcessorContext context)
        {
            HandleUrlWithQuestionMark(context);
            SortPaths(context);
            SortSchemas(context);
            SetDefaultValuesForODataQueryOptions(context);
            NameKeysAndBodies(context);
            NumberRepeatedOperationIds(context);
        }

        #endregion IDocumentProcessor Members

        private static void HandleUrlWithQuestionMark(DocumentProcessorContext context)
        {
            // The keys are collected first because Paths can't be changed while it is being
            // enumerated.
            var urlWithQuestMarks = new List<string>();
            foreach (var path in context.Document.Paths)
            {
                if (path.Key.Contains('?'))
                {
                    urlWithQuestMarks.Add(path.Key);
                }
            }
            foreach (var urlWithQuestMark in urlWithQuestMarks)
            {
                // Example: "/api/Groups?x=1" yields "/api/Groups". Its operations are added to an
                // existing item for that path, or the item moves under the new key; either way the
                // old key is removed.
                var url = urlWithQuestMark.Substring(0, urlWithQuestMark.IndexOf('?'));
                var path = context.Document.Paths[urlWithQuestMark];
                if (context.Document.Paths.ContainsKey(url))
                {
                    context.Document.Paths[url].AddRange(path);
                }
                else
                {
                    context.Document.Paths.Add(url, path);
                }
                context.Document.Paths.Remove(urlWithQuestMark);
            }
        }

        private static void SortPaths(DocumentProcessorContext context)
        {
            // SortedDictionary orders keys with the default string comparer, and clearing then
            // re-adding rebuilds Paths in that order; SortSchemas does the same for component
            // schemas.
            var sortedPaths = new SortedDictionary<string, OpenApiPathItem>(context.Document.Paths);
            context.Document.Paths.Clear();
            foreach (var item in sortedPaths)
            {
                context.Document.Paths.Add(item);
            }
        }

        private static void SortSchemas(DocumentProcessorContext context)
        {
            var sortedDefinitions = new SortedDictionary<string, JsonSchema>(context.Document.Components.Schemas);
            context.Document.Components.Schemas.Clear();
            foreach (var item in sortedDefinitions)
            {
                context.Document.Components.Schemas.Add(item);
            }
        }

        private static void SetDefaultValuesForODataQueryOptions(DocumentProcessorContext context)
        {
            // Only the listed parameter names change: api-version gets the default "1.0" and
            // $count the default false, and every other parameter keeps what the generator
            // produced.
            var operations = context.Document.Operations.ToList();
            foreach (var operation in operations)
            {
                var apiOperation = operation.Operation;
                foreach (var p in apiOperation.Parameters)
                {
                    switch (p.Name)
                    {
                        case "api-version":
                            p.Description = "The requested API version";
                            p.Default = "1.0";
                            break;

                        case "$select":
                            p.Description = "Limits the properties returned in the result.";
                            break;
                        case "$expand":
                            p.Description = "Indicates the related entities to be represented inline. The maximum depth is 2.";
                            break;
                        case "$filter":
                            p.Description = "Restricts the set of items returned. The maximum number of expressions is 100.";
                            break;
                        case "$orderby":
                            p.Description = "Specifies the order in which items are returned. The maximum number of expressions is 5.";
                            break;
                        case "$top":
                            p.Description = "Limits the number of items returned from a collection.";
                            break;
                        case "$skip":
                            p.Description = "Excludes the specified number of items of the queried collection from the result.";
                            break;
                        case "$count":
                            p.Description = "Indicates whether the total count of items within a collection are returned in the result.";
                            p.Default = false;
                            break;
                    }
                }
            }
        }
    
        private static void NameKeysAndBodies(DocumentProcessorContext context)
        {
            // The client names an entity's key after the entity ("Groups({key})/Notes" takes groupId) and a body after
            // its type (a GroupNote is groupNote, a *Request is request).
            foreach (var operation in context.Document.Operations)
            {
                // Splitting on '/' and '(' gives the first non-empty segment other than "api";
                // "/api/Groups({key})/Notes" gives "Groups".
                var entitySet = operation.Path.Split('/', '(').FirstOrDefault(x => x.Length > 0 && x != "api");
                // The entitySet null check inside the filter stops entitySet[0] from running when
                // the path has no usable segment.
                foreach (var p in operation.Operation.Parameters.Where(x => x.Kind == OpenApiParameterKind.Path && x.Name == "key" && entitySet != null))
                {
                    // Lowercases the first letter, strips every trailing 's' and appends Id, so
                    // "Groups" becomes "groupId". Only OriginalName changes; Name stays "key".
                    p.OriginalName = char.ToLowerInvariant(entitySet[0]) + entitySet.Substring(1).TrimEnd('s') + "Id";
                }
                var body = operation.Operation.RequestBody;
                // The first content entry that has a schema decides the type, and ActualSchema
                // resolves a reference to the schema it points at.
                var type = body?.Content.Values.Select(x => x.Schema?.ActualSchema).FirstOrDefault(x => x != null);
                // Looks up the component key that holds that schema and trims its trailing digits,
                // so "GroupNote2" becomes "GroupNote". A schema that isn't among the components
                // gives a null key and no rename.
                var typeName = type == null ? null : context.Document.Components.Schemas.FirstOrDefault(x => x.Value == type).Key?.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
                if (!string.IsNullOrEmpty(typeName))
                {
                    // Example: "CreateGroupRequest" names the body "request", and "GroupNote"
                    // names it "groupNote".
                    body.Name = typeName.EndsWith("Request") ? "request" : char.ToLowerInvariant(typeName[0]) + typeName.Substring(1);
                }
            }
        }
    
        private static void NumberRepeatedOperationIds(DocumentProcessorContext context)
        {
            // Where several operations share an id, the one on a derived type's path ("StorageServer.AmazonS3CompatibleStorageServer")
            // keeps it and the others are numbered 2, 3, ... (the generator may have numbered them already)
            foreach (var group in context.Document.Operations.Where(x => x.Operation.OperationId != null).GroupBy(x => x.Operation.OperationId.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9')).Where(x => x.Count() > 1))
            {
                var number = 0;
                // OrderBy is stable: paths with a dotted segment come first, and the rest keep
                // document order.
                foreach (var operation in group.OrderBy(x => x.Path.Split('/').Any(segment => segment.Contains('.')) ? 0 : 1))
                {
                    // The first operation gets the bare key and later ones get key2, key3 and so
                    // on. With two members, the operation on the dotted path takes "Servers_Get"
                    // and the other becomes "Servers_Get2".
                    operation.Operation.OperationId = group.Key + (++number == 1 ? "" : number.ToString());
                }
            }
        }
    }
}
