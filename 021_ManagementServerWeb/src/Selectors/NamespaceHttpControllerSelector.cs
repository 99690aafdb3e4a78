/*
 * Chooses a Web API controller by the route's "Namespaces" data token when several controller
 * classes share one name, and otherwise leaves selection to the default selector. On the first
 * request that needs it, a lazily built set records every controller type whose name without its
 * suffix is shared, along with its namespace and a ready descriptor. SelectController falls back
 * to the base whenever the route has no usable namespaces, the name is already in the default
 * mapping, or no shared-name type lies in a listed namespace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Dispatcher;

namespace ManagementServer.Web.Selectors
{
	public class NamespaceHttpControllerSelector : DefaultHttpControllerSelector
	{
		private const string ControllerKey = "controller";

		private readonly HttpConfiguration configuration;

		/// <summary>
		/// Filled only on first access, so controller types are scanned once per selector.
		/// </summary>
		private readonly Lazy<HashSet<NamespacedHttpControllerMetadata>> duplicateControllerTypes;

		public NamespaceHttpControllerSelector(HttpConfiguration configuration)
			: base(configuration)
		{
			this.configuration = configuration;
			this.duplicateControllerTypes = new Lazy<HashSet<NamespacedHttpControllerMetadata>>(this.InitializeNamespacedHttpControllerMetadata);
		}

		public override HttpControllerDescriptor SelectController(HttpRequestMessage request)
		{
			var data = request.GetRouteData();
			if (data == null || data.Route == null || data.Route.DataTokens == null || 
				!data.Route.DataTokens.ContainsKey("Namespaces") ||
                data.Route.DataTokens["Namespaces"] == null)
			{
				return base.SelectController(request);
			}

			object nameAsObject;
			// A missing or non-string controller route value leaves no usable name, and the base
			// selector handles the request.
			data.Values.TryGetValue(ControllerKey, out nameAsObject);
			var controllerNameAsString = nameAsObject as string;
			if (controllerNameAsString == null)
			{
				return base.SelectController(request);
			}

			var originalCollection = this.GetControllerMapping();
			// preserve core behavior for legacy support
			if (originalCollection.ContainsKey(controllerNameAsString))
			{
				return base.SelectController(request);
			}

            // The token must be a sequence of strings such as a string array; any other value,
            // including a single string, falls back.
            var namespaces = data.Route.DataTokens["Namespaces"] as IEnumerable<string>;
            // preserver core behavior for legacy support
            if (namespaces == null)
            {
                return base.SelectController(request);
            }

            // look up controller namespaces and match with route namespaces
            var matchingMetadata = this.duplicateControllerTypes.Value
                                            .FirstOrDefault(x => string.Equals(x.ControllerName, controllerNameAsString, StringComparison.OrdinalIgnoreCase) &&
                                                                    namespaces.Contains(x.ControllerNamespace));
            if (matchingMetadata == null)
            {
                // preserver core behavior for legacy support
                return base.SelectController(request);
            }

            return matchingMetadata.Descriptor;
        }

		private HashSet<NamespacedHttpControllerMetadata> InitializeNamespacedHttpControllerMetadata()
		{
			var assembliesResolver = this.configuration.Services.GetAssembliesResolver();
			var controllersResolver = this.configuration.Services.GetHttpControllerTypeResolver();
			var controllerTypes = controllersResolver.GetControllerTypes(assembliesResolver);

			// Keys strip the Controller suffix, so "UsersController" (15 characters) minus 10
			// gives "Users"; grouping ignores case.
			var groupedByName = controllerTypes.GroupBy(
				t => t.Name.Substring(0, t.Name.Length - DefaultHttpControllerSelector.ControllerSuffix.Length),
				StringComparer.OrdinalIgnoreCase);

			var duplicates = groupedByName.Where(x => x.Count() > 1);
			var groupedDuplicateTypes = duplicates.ToDictionary(
				g => g.Key,
				g => g.ToLookup(t => t.Namespace ?? String.Empty, StringComparer.OrdinalIgnoreCase), StringComparer.OrdinalIgnoreCase);

			var duplicateTypeSet = new HashSet<NamespacedHttpControllerMetadata>();
			foreach (var groupedDuplicateType in groupedDuplicateTypes)
			{
				var controllerName = groupedDuplicateType.Key;
				var controllerTypeGrouping = groupedDuplicateType.Value;
				// Flattens the per-namespace groups back into all the types that carry this name.
				var controllerTypes2 = controllerTypeGrouping.SelectMany(controllerTypesGrouping => controllerTypesGrouping);

				foreach (var controllerType in controllerTypes2)
				{
					var ns = controllerType.Namespace;
					var descriptor = new HttpControllerDescriptor(this.configuration, controllerName, controllerType);
					var metadata = new NamespacedHttpControllerMetadata(controllerName, ns, descriptor);
					// The metadata type does not override equality, so every created entry is
					// kept.
					duplicateTypeSet.Add(metadata);
				}
			}

			return duplicateTypeSet;
		}

		private class NamespacedHttpControllerMetadata
		{
			public NamespacedHttpControllerMetadata(string controllerName, string controllerNamespace, HttpControllerDescriptor descriptor)
			{
				this.controllerName = controllerName;
				this.controllerNamespace = controllerNamespace;
				this.descriptor = descriptor;
			}

			private readonly string controllerName;
			private readonly string controllerNamespace;
			private readonly HttpControllerDescriptor descriptor;

			public string ControllerName
			{
				get
				{
					return this.controllerName;
				}
			}

			public string ControllerNamespace
			{
				get
				{
					return this.controllerNamespace;
				}
			}

			public HttpControllerDescriptor Descriptor
			{
				get
				{
					return this.descriptor;
				}
			}
		}
	}
}
