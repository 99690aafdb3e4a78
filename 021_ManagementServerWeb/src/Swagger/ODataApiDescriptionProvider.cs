using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.ActionConstraints;
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Routing;
using Microsoft.Extensions.DependencyInjection;

namespace ManagementServer.Web.Swagger
{
    /// <summary>
    /// Describes the OData-routed actions ([ODataRoute], routed under "api" by OData rather than by attribute
    /// routing) to the API explorer, so the OpenAPI document lists them: each is described as if it were
    /// attribute routed at "api/" + its OData path, and its ODataQueryOptions become the $select, $expand,
    /// $filter, $orderby, $top, $skip and $count query parameters.
    /// </summary>
    public class ODataApiDescriptionProvider : IApiDescriptionProvider
    {
        private static readonly string[] HttpMethods = { "GET", "POST", "PUT", "PATCH", "DELETE" };

        /// <summary>The marker the API explorer's provider looks for on an action it describes (internal to MVC).</summary>
        private static readonly Type ApiDescriptionActionDataType = typeof(ControllerActionDescriptor).Assembly.GetType("Microsoft.AspNetCore.Mvc.ApiDescriptionActionData", true);

        private readonly IServiceProvider serviceProvider;

        public ODataApiDescriptionProvider(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        public int Order => 0;

        public void OnProvidersExecuting(ApiDescriptionProviderContext context)
        {
            var actions = new List<ActionDescriptor>();
            // Where two actions claim one path, the one named for the document (OpenApiOperation) is described.
            foreach (var action in context.Actions.OfType<ControllerActionDescriptor>().Where(x => x.AttributeRouteInfo == null)
                         .OrderBy(x => x.MethodInfo.IsDefined(typeof(NSwag.Annotations.OpenApiOperationAttribute), true) ? 0 : 1))
            {
                var prefix = action.ControllerTypeInfo.GetCustomAttributes(typeof(ODataRoutePrefixAttribute), true).Cast<ODataRoutePrefixAttribute>().FirstOrDefault()?.Prefix;
                var routes = action.MethodInfo.GetCustomAttributes(typeof(ODataRouteAttribute), true).Cast<ODataRouteAttribute>().ToList();
                if (routes.Count == 0 && typeof(Microsoft.AspNet.OData.ODataController).IsAssignableFrom(action.ControllerTypeInfo) && HttpMethods.Contains(action.MethodInfo.Name.ToUpperInvariant()))
                {
                    // Routed by OData's conventions: the entity set named like the controller, with ({key}) when the action takes one.
                    routes.Add(new ODataRouteAttribute(action.Parameters.Any(x => x.Name == "key") ? "/" + (prefix ?? action.ControllerName) + "({key})" : "/" + (prefix ?? action.ControllerName)));
                }

                if (routes.Count == 0)
                {
                    continue;
                }
                var httpMethods = action.ActionConstraints?.OfType<HttpMethodActionConstraint>().SelectMany(x => x.HttpMethods).ToList();
                if (httpMethods == null || httpMethods.Count == 0)
                {
                    httpMethods = HttpMethods.Where(x => action.MethodInfo.Name.StartsWith(x, StringComparison.OrdinalIgnoreCase)).Take(1).ToList();
                }

                foreach (var route in routes)
                {
                    var path = route.PathTemplate ?? string.Empty;
                    if (prefix != null && !path.StartsWith("/"))
                    {
                        path = path.Length == 0 ? prefix : path.StartsWith("(") ? prefix + path : prefix + "/" + path;
                    }

                    var described = new ControllerActionDescriptor
                    {
                        ControllerName = action.ControllerName,
                        ActionName = action.ActionName,
                        MethodInfo = action.MethodInfo,
                        ControllerTypeInfo = action.ControllerTypeInfo,
                        Parameters = action.Parameters,
                        BoundProperties = action.BoundProperties,
                        FilterDescriptors = action.FilterDescriptors,
                        EndpointMetadata = action.EndpointMetadata,
                        RouteValues = action.RouteValues,
                        DisplayName = action.DisplayName,
                        ActionConstraints = new List<IActionConstraintMetadata> { new HttpMethodActionConstraint(httpMethods) },
                        AttributeRouteInfo = new AttributeRouteInfo { Template = "api/" + path.TrimStart('/'), Name = route.RouteName }
                    };
                    described.Properties[ApiDescriptionActionDataType] = Activator.CreateInstance(ApiDescriptionActionDataType, true);
                    actions.Add(described);
                }
            }

            var odataContext = new ApiDescriptionProviderContext(actions);
            var provider = ActivatorUtilities.CreateInstance<DefaultApiDescriptionProvider>(this.serviceProvider);
            provider.OnProvidersExecuting(odataContext);
            foreach (var description in odataContext.Results)
            {
                // An action that takes ODataQueryOptions, or whose [EnableQuery] applies them to what it returns.
                var queryOptions = description.ParameterDescriptions.FirstOrDefault(x => typeof(ODataQueryOptions).IsAssignableFrom(x.Type));
                description.ParameterDescriptions.Remove(queryOptions);
                // As the OData API explorer describes them: the body optional (a Delta<T> as T), then the api-version every OData
                // route takes (one version, 1.0, assumed when absent), then the query options - on a single
                // result only $select and $expand.
                foreach (var body in description.ParameterDescriptions.Where(x => x.Source == BindingSource.Body))
                {
                    body.IsRequired = false;
                    // A Delta<T> patch is described as the T it carries.
                    if (body.Type.IsGenericType && body.Type.GetGenericTypeDefinition() == typeof(Microsoft.AspNet.OData.Delta<>))
                    {
                        body.Type = body.Type.GetGenericArguments()[0];
                    }
                }
                // A SingleResult<T> is written as the T it holds.
                foreach (var response in description.SupportedResponseTypes.Where(x => x.Type != null && x.Type.IsGenericType && x.Type.GetGenericTypeDefinition() == typeof(Microsoft.AspNet.OData.SingleResult<>)))
                {
                    response.Type = response.Type.GetGenericArguments()[0];
                }
                description.ParameterDescriptions.Add(new ApiParameterDescription { Name = "api-version", Type = typeof(string), Source = BindingSource.Query, IsRequired = false });
                // OData writes the entity a change returns (Prefer: return=representation) through $select and $expand.
                if (queryOptions != null || description.ActionDescriptor.FilterDescriptors.Any(x => x.Filter is Microsoft.AspNet.OData.EnableQueryAttribute)
                    || description.SupportedResponseTypes.Any(x => x.StatusCode < 300 && x.Type != null && x.Type != typeof(void) && !typeof(Microsoft.AspNetCore.Mvc.IActionResult).IsAssignableFrom(x.Type)))
                {
                    var isCollection = description.SupportedResponseTypes.Any(x => x.StatusCode < 300 && IsCollection(x.Type));
                    foreach (var (name, type) in new[] { ("$select", typeof(string)), ("$expand", typeof(string)), ("$filter", typeof(string)), ("$orderby", typeof(string)), ("$top", typeof(int?)), ("$skip", typeof(int?)), ("$count", typeof(bool?)) }.Take(isCollection ? 7 : 2))
                    {
                        description.ParameterDescriptions.Add(new ApiParameterDescription { Name = name, Type = type, Source = BindingSource.Query, IsRequired = false });
                    }
                }

                // One operation per method and path: an action both attribute routed and OData routed, or two
                // actions on one OData path, is described once.
                if (!context.Results.Any(x => x.HttpMethod == description.HttpMethod && string.Equals(x.RelativePath, description.RelativePath, StringComparison.OrdinalIgnoreCase)))
                {
                    context.Results.Add(description);
                }
            }
        }

        private static bool IsCollection(Type type)
        {
            if (type == null || type == typeof(string))
            {
                return false;
            }
            for (var baseType = type; baseType != null; baseType = baseType.BaseType)
            {
                if (baseType.IsGenericType && baseType.GetGenericTypeDefinition() == typeof(Microsoft.AspNet.OData.ODataValue<>))
                {
                    return true;
                }
            }
            return typeof(System.Collections.IEnumerable).IsAssignableFrom(type);
        }

        public void OnProvidersExecuted(ApiDescriptionProviderContext context)
        {
        }
    }
}
