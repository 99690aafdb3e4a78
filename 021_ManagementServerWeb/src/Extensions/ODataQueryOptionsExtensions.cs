/*
 * Works out from an OData query's $select and $expand which properties the client asked for and
 * which navigation paths it expanded. GetSelectedProperties builds a map from CLR type to selected
 * property names, first for the root selection and then for each nested expand. The Should...
 * checks look in that map to decide whether values such as used space, expiration date or quota
 * are needed. GetExpandedProperties and AddExpandPaths turn nested expands into dotted paths, and
 * ExpandItems flattens the expand tree into a list. Nothing is cached, so each call rebuilds its
 * result from the options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNet.OData.Query;
using Microsoft.OData.Edm;
using Microsoft.OData.UriParser;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.OData;

namespace ManagementServer.Web.Extensions
{
	public static class ODataQueryOptionsExtensions
	{
		/// <summary>
		/// Null options give false. Because a query without $select counts as selecting everything,
		/// a plain query returns true here.
		/// </summary>
		public static bool ShouldIncludeStorageServerUsedSpace(this ODataQueryOptions options)
		{
			if (options == null)
			{
				return false;
			}

			var selectedProperties = options.GetSelectedProperties();

			// Keys may be StorageServer or any type derived from it, so UsedBytes selected under a
			// type cast also counts.
			if (!selectedProperties.Any(x => typeof(StorageServer)
												.IsAssignableFrom(x.Key) && x.Value.Contains(nameof(StorageServer.UsedBytes))))
			{
				return false;
			}

			return true;
		}


		public static bool ShouldIncludeCloudStorageAccountUsedSpace(this ODataQueryOptions options)
		{
			return options.IsCloudStorageAccountPropertySelected(nameof(CloudStorageAccount.UsedBytes));
		}

		public static bool ShouldIncludeCloudStorageAccountBackupClientLicenseExpirationDate(this ODataQueryOptions options)
		{
			return options.IsCloudStorageAccountPropertySelected(nameof(CloudStorageAccount.ExpirationDate));
		}

		public static bool ShouldIncludeCloudStorageAccountBackupClientLicenseQuotaInGigabytes(this ODataQueryOptions options)
		{
			// nameof yields only "QuotaInGigabytes", which is matched against every
			// CloudStorageAccount-derived key, not just the Amazon S3 compatible type.
			return options.IsCloudStorageAccountPropertySelected(nameof(AmazonS3CompatibleCloudStorageAccount.QuotaInGigabytes));
		}

		public static IDictionary<Type, List<string>> GetSelectedProperties(this ODataQueryOptions options)
		{
			IDictionary<Type, List<string>> selectedProperties = new Dictionary<Type, List<string>>();
			// Selections without a type cast are filed under this root CLR type.
			var genericType = options.Context.ElementClrType;

			// With no $select, with all selected, or with "*", every property of the root EDM type
			// is listed, navigation properties included.
			if (options.SelectExpand == null || options.SelectExpand.SelectExpandClause.AllSelected ||
				options.SelectExpand.SelectExpandClause.SelectedItems.Any(x => x is WildcardSelectItem))
			{
				var edmType = options.Context.ElementType;
				var edmInterfaceType = edmType as IEdmStructuredType;
				selectedProperties.Add(genericType,
									   edmInterfaceType.Properties()
														.Select(x => x.Name)
														.ToList());
			}
			else
			{
				// Each path becomes a (type, name) pair, and a leading type cast files the name
				// under the cast type. Expand items are skipped here because the recursion below
				// handles them.
				var selectedItemsAndTypes = options.SelectExpand.SelectExpandClause.SelectedItems.OfType<PathSelectItem>()
												   .Select(x => (
																   (x.SelectedPath.FirstSegment is TypeSegment)
																   ? (x.SelectedPath.FirstSegment as TypeSegment).EdmType
																					 .GetSingularEdmType()
																   : genericType,
																   (x.SelectedPath.LastSegment is PropertySegment)
																	   ? (x.SelectedPath.LastSegment as PropertySegment)
																	 .Property.Name
																	   : (x.SelectedPath.LastSegment as
																			  NavigationPropertySegment)
																	 .NavigationProperty.Name));

				// Grouping puts each type in only once, because Add throws on a duplicate key;
				// e.g. $select=Name,Ns.S3/QuotaInGigabytes gives {Root:[Name],
				// S3:[QuotaInGigabytes]}.
				foreach (var selectedItemsAndType in selectedItemsAndTypes.GroupBy(x => x.Item1)
																		  .ToDictionary(x => x.Key,
																						x => x.Select(y => y.Item2)
																							  .ToList()))
				{
					selectedProperties.Add(selectedItemsAndType);
				}
			}

			// The delegate is declared as null first so that its body can call itself.
			Action<SelectExpandClause, IDictionary<Type, List<string>>> fillSelectedPropertiesRecursive = null;
			fillSelectedPropertiesRecursive = delegate (SelectExpandClause selectExpandClause, IDictionary<Type, List<string>> selectedProperties)
			{
				if (selectExpandClause == null)
				{
					return;
				}

				foreach (var selectedItem in selectExpandClause.SelectedItems)
				{
					if (selectedItem is ExpandedNavigationSelectItem)
					{
						var expandedNavigationSelectItem = selectedItem as ExpandedNavigationSelectItem;
						// For a collection navigation this is a collection type, which is
						// unwrapped to its element type at 116.
						IEdmType type = expandedNavigationSelectItem.PathToNavigationProperty
																	.OfType<NavigationPropertySegment>()
																	.Last()
																	.EdmType;
						Type allExpandedEdmType = type.GetSingularEdmType();


						// When no CLR type resolves, this level adds nothing, but 166 still
						// descends into nested expands.
						if (allExpandedEdmType != null)
						{
							if (expandedNavigationSelectItem.SelectAndExpand == null || expandedNavigationSelectItem.SelectAndExpand.AllSelected ||
								expandedNavigationSelectItem.SelectAndExpand.SelectedItems.Any(x => x is WildcardSelectItem))
							{
								var edmInterfaceType = type as IEdmStructuredType;

								if (type is IEdmCollectionType)
								{
									var edmCollectionType = type as IEdmCollectionType;
									edmInterfaceType = edmCollectionType.ElementType.Definition as IEdmStructuredType;
								}

								var expandedProperties = edmInterfaceType.Properties()
																		  .Select(x => x.Name)
																		  .ToList();

								// Two expands can reach the same type, such as Parent and Children
								// of one entity, so lists are merged without duplicates instead of
								// added.
								if (!selectedProperties.ContainsKey(allExpandedEdmType))
								{
									selectedProperties.Add(allExpandedEdmType, expandedProperties);
								}
								else
								{
									var missingProperties = expandedProperties.Except(selectedProperties[allExpandedEdmType])
																			  .ToList();

									if (missingProperties.Any())
									{
										selectedProperties[allExpandedEdmType]
											.AddRange(missingProperties);
									}
								}
							}
							else
							{
								// Only names whose path ends in a plain property are kept, so
								// navigation properties named in a nested $select are not listed.
								var allSelectedProperties = expandedNavigationSelectItem.SelectAndExpand.SelectedItems.OfType<PathSelectItem>()
																						.Select(x => x.SelectedPath)
																						.OfType<ODataSelectPath>()
																						.Select(x => x.LastSegment)
																						.OfType<PropertySegment>()
																						.Select(x => x.Property.Name)
																						.Select(x => x)
																						.ToList();

								if (!selectedProperties.ContainsKey(allExpandedEdmType))
								{
									selectedProperties.Add(allExpandedEdmType, allSelectedProperties);
								}
								else
								{
									selectedProperties[allExpandedEdmType]
										.AddRange(allSelectedProperties.Except(selectedProperties[allExpandedEdmType])
																	   .ToList());
								}
							}
						}

						// This runs whether or not the type resolved, so that deeper expands are
						// always visited.
						fillSelectedPropertiesRecursive(expandedNavigationSelectItem.SelectAndExpand, selectedProperties);
					}
				}
			};

			// When the query has no $select or $expand this is null, and only the root entry built
			// above remains.
			fillSelectedPropertiesRecursive(options.SelectExpand?.SelectExpandClause, selectedProperties);

			return selectedProperties;
		}

		/// <summary>
		/// Gets all expanded properties from an ODataQueryOptions builds an expand string, which can be passed to an
		/// IQueryable.Include() method
		/// </summary>
		public static string[] GetExpandedProperties(this ODataQueryOptions options)
		{
			// Unlike the Should... checks, null options throw here.
			if (options == null) throw new ArgumentNullException(nameof(options));

			var returnList = new List<string>();

			var expandedNavigationSelectItems = options.SelectExpand?.SelectExpandClause?.SelectedItems?.OfType<ExpandedNavigationSelectItem>() ?? Array.Empty<ExpandedNavigationSelectItem>();
			foreach (var expandItem in expandedNavigationSelectItems)
			{
				// Joins the identifiers of an expand and its nested expands with dots, e.g.
				// expanding Group with nested Parent gives "Group.Parent"; each sibling nested
				// expand yields its own path.
				AddExpandPaths(expandItem, string.Empty, returnList);
			}

			return returnList.ToArray();
		}

		private static void AddExpandPaths(ExpandedNavigationSelectItem expandItem, string prefix, List<string> paths)
		{
			// The prefix holds the parent path with a trailing dot, and navigation paths with
			// several segments are joined with dots as well.
			var path = prefix + string.Join(".", expandItem.PathToNavigationProperty.Select(j => j.Identifier));
			var subExpands = expandItem.SelectAndExpand?.SelectedItems?.OfType<ExpandedNavigationSelectItem>()?.ToList();

			// Only the deepest paths are added, so Group($expand=Parent) yields "Group.Parent" but
			// not "Group" on its own.
			if (subExpands == null || subExpands.Count == 0)
			{
				paths.Add(path);
				return;
			}

			foreach (var subExpand in subExpands)
			{
				AddExpandPaths(subExpand, path + ".", paths);
			}
		}

		/// <summary>
		/// Uses the same rule as the storage-server check, but takes the property name as a
		/// parameter.
		/// </summary>
		private static bool IsCloudStorageAccountPropertySelected(this ODataQueryOptions options, string propertyName)
		{
			if (options == null)
			{
				return false;
			}

			var selectedProperties = options.GetSelectedProperties();

			if (!selectedProperties.Any(x => typeof(CloudStorageAccount).IsAssignableFrom(x.Key) && x.Value.Contains(propertyName)))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Walks the tree in pre-order, adding each item before its nested expands:
		/// A($expand=B($expand=C),D) gives A, B, C, D.
		/// </summary>
		internal static void ExpandItems(ExpandedNavigationSelectItem expandItem, ref List<ExpandedNavigationSelectItem> expandItems)
		{
			expandItems.Add(expandItem);

			var subExpands = expandItem.SelectAndExpand?.SelectedItems?.OfType<ExpandedNavigationSelectItem>()?.ToList();

			if (subExpands != null)
			{
				foreach (var subExpand in subExpands)
				{
					ExpandItems(subExpand, ref expandItems);
				}
			}
		}
	}
}
