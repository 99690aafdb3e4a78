using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.ActionConstraints;
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Formatters;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace ManagementServer.Web.Swagger
{
    /// <summary>
    /// Describes the OData actions (controllers and endpoints routed by [ODataRoute] under "api")
    /// to the API explorer, which sees only attribute-routed actions, so the OpenAPI document lists
    /// them: path from the route prefix and template, method, key and body parameters, the OData
    /// query options ($select, $expand, $filter, $orderby, $top, $skip, $count) of an action that
    /// takes ODataQueryOptions, and the responses its [Produces...] attributes name. This is the
    /// part of OData API versioning's API explorer the web server's one version (1.0) needs.
    /// </summary>
    public class ODataApiDescriptionProvider : IApiDescriptionProvider
    {
        private const string RoutePrefix = "api";
        private static readonly string[] MethodPrefixes = { "Get", "Post", "Put", "Patch", "Delete" };
        private readonly IModelMetadataProvider modelMetadataProvider;

        public ODataApiDescriptionProvider(IModelMetadataProvider modelMetadataProvider)
        {
            this.modelMetadataProvider = modelMetadataProvider;
        }

        /// <summary>After the default provider (-1000).</summary>
        public int Order => -900;

        public void OnProvidersExecuting(ApiDescriptionProviderContext context)
        {
            foreach (var action in context.Actions.OfType<ControllerActionDescriptor>().Where(x => x.AttributeRouteInfo == null))
            {
                var routes = action.MethodInfo.GetCustomAttributes<ODataRouteAttribute>().ToList();
                if (routes.Count == 0 || action.MethodInfo.GetCustomAttributes<ApiExplorerSettingsAttribute>().Any(x => x.IgnoreApi))
                {
                    continue;
                }

                var prefix = action.ControllerTypeInfo.GetCustomAttribute<ODataRoutePrefixAttribute>()?.Prefix;
                foreach (var route in routes)
                {
                    var path = RoutePrefix + "/" + Combine(prefix, route.PathTemplate);
                    foreach (var httpMethod in HttpMethods(action))
                    {
                        context.Results.Add(Describe(action, path, httpMethod));
                    }
                }
            }
        }

        public void OnProvidersExecuted(ApiDescriptionProviderContext context)
        {
        }

        private static string Combine(string prefix, string template)
        {
            template = (template ?? string.Empty).TrimStart('/');
            if (string.IsNullOrEmpty(prefix))
            {
                return template;
            }

            return string.IsNullOrEmpty(template) ? prefix : template.StartsWith("(") ? prefix + template : prefix + "/" + template;
        }

        private static IEnumerable<string> HttpMethods(ControllerActionDescriptor action)
        {
            var methods = action.ActionConstraints?.OfType<HttpMethodActionConstraint>().SelectMany(x => x.HttpMethods).Distinct().ToList() ?? new List<string>();
            if (methods.Count == 0)
            {
                var prefix = MethodPrefixes.FirstOrDefault(x => action.MethodInfo.Name.StartsWith(x, StringComparison.Ordinal));
                methods.Add((prefix ?? "Get").ToUpperInvariant());
            }

            return methods;
        }

        private ApiDescription Describe(ControllerActionDescriptor action, string path, string httpMethod)
        {
            var description = new ApiDescription { ActionDescriptor = action, HttpMethod = httpMethod, RelativePath = path };
            foreach (var parameter in action.Parameters.OfType<ControllerParameterDescriptor>())
            {
                var type = parameter.ParameterType;
                var source = parameter.BindingInfo?.BindingSource;
                if (source == BindingSource.Services || source == BindingSource.Special || type == typeof(Microsoft.AspNet.OData.Routing.ODataPath) || type == typeof(System.Threading.CancellationToken))
                {
                    continue;
                }

                if (typeof(ODataQueryOptions).IsAssignableFrom(type))
                {
                    AddQueryOption(description, "$select", typeof(string));
                    AddQueryOption(description, "$expand", typeof(string));
                    AddQueryOption(description, "$filter", typeof(string));
                    AddQueryOption(description, "$orderby", typeof(string));
                    AddQueryOption(description, "$top", typeof(int?));
                    AddQueryOption(description, "$skip", typeof(int?));
                    AddQueryOption(description, "$count", typeof(bool?));
                    continue;
                }

                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Delta<>))
                {
                    type = type.GetGenericArguments()[0];
                    source = BindingSource.Body;
                }
                else if (path.Contains("{" + parameter.Name + "}"))
                {
                    source = BindingSource.Path;
                }
                else if (source == null || source == BindingSource.ModelBinding)
                {
                    source = IsSimple(type) ? BindingSource.Query : BindingSource.Body;
                }

                description.ParameterDescriptions.Add(new ApiParameterDescription
                {
                    Name = source == BindingSource.Body ? parameter.Name : parameter.BindingInfo?.BinderModelName ?? parameter.Name,
                    Type = type,
                    Source = source,
                    ModelMetadata = modelMetadataProvider.GetMetadataForType(type),
                    IsRequired = source == BindingSource.Path || source == BindingSource.Body,
                    ParameterDescriptor = parameter
                });
            }

            if (description.ParameterDescriptions.Any(x => x.Source == BindingSource.Body))
            {
                description.SupportedRequestFormats.Add(new ApiRequestFormat { MediaType = "application/json" });
            }

            var responses = action.MethodInfo.GetCustomAttributes().OfType<IApiResponseMetadataProvider>()
                .Concat(action.ControllerTypeInfo.GetCustomAttributes().OfType<IApiResponseMetadataProvider>());
            foreach (var response in responses.GroupBy(x => x.StatusCode).Select(x => x.First()))
            {
                var contentTypes = new MediaTypeCollection();
                response.SetContentTypes(contentTypes);
                var responseType = new ApiResponseType
                {
                    StatusCode = response.StatusCode,
                    Type = response.Type == typeof(void) ? null : response.Type,
                    ModelMetadata = response.Type == null || response.Type == typeof(void) ? null : modelMetadataProvider.GetMetadataForType(response.Type)
                };
                foreach (var contentType in contentTypes.DefaultIfEmpty(response.StatusCode >= 400 ? "application/problem+json" : "application/json"))
                {
                    responseType.ApiResponseFormats.Add(new ApiResponseFormat { MediaType = contentType });
                }

                description.SupportedResponseTypes.Add(responseType);
            }

            return description;
        }

        private void AddQueryOption(ApiDescription description, string name, Type type)
        {
            description.ParameterDescriptions.Add(new ApiParameterDescription
            {
                Name = name,
                Type = type,
                Source = BindingSource.Query,
                ModelMetadata = modelMetadataProvider.GetMetadataForType(type),
                IsRequired = false
            });
        }

        private static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(Guid) || type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(TimeSpan);
        }
    }
}
