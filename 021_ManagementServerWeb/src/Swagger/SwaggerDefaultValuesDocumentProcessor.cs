using System.Collections.Generic;
using System.Linq;

using NJsonSchema;

using NSwag;
using NSwag.Generation.Processors;
using NSwag.Generation.Processors.Contexts;


namespace ManagementServer.Web.Swagger
{
    /// <summary>
    /// Post-processes the whole document: merges query-string paths, sorts paths and schemas, and
    /// describes query options.
    /// </summary>
    public class SwaggerDefaultValuesDocumentProcessor : IDocumentProcessor
    {
        #region IDocumentProcessor Members

        public void Process(DocumentProcessorContext context)
        {
            // Merging runs before sorting so merged paths land in their sorted position.
            HandleUrlWithQuestionMark(context);
            SortPaths(context);
            SortSchemas(context);
            SetDefaultValuesForODataQueryOptions(context);
        }

        #endregion IDocumentProcessor Members

        private static void HandleUrlWithQuestionMark(DocumentProcessorContext context)
        {
            // Keys are collected first because Paths cannot be modified while it is being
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
                // "/items?x=1" becomes "/items"; its operations join an existing "/items" entry if
                // there is one.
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
            // Clearing and re-adding in ordinal-sorted order makes the output order stable across
            // generations.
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
            // Copied to a list before iterating so later changes do not disturb the enumeration.
            var operations = context.Document.Operations.ToList();
            foreach (var operation in operations)
            {
                var apiOperation = operation.Operation;
                foreach (var p in apiOperation.Parameters)
                {
                    // Parameters are matched by exact name; other names are left as generated.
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
    }
}
