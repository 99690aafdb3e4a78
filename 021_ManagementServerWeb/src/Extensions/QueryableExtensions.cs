/*
 * Maps OData expand trees and EDM types back to CLR types. GetAllExpandedEdmTypes walks the
 * $expand clauses depth-first and collects the CLR type of each expanded navigation.
 * GetSingularEdmType, which ODataQueryOptionsExtensions also calls, resolves entity and collection
 * EDM types through EdmClrTypeUtils.
 */
using Microsoft.AspNet.OData.Query;
using Microsoft.OData.Edm;
using ManagementServer.Web.OData;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.OData.UriParser;

namespace ManagementServer.Web.Extensions
{
	public static class QueryableExtensions
	{
		public static List<Type> GetAllExpandedEdmTypes(this ODataQueryOptions options)
		{
			Action<SelectExpandClause, List<Type>> fillTypesRecursive = null;
			fillTypesRecursive = delegate (SelectExpandClause selectExpandClause, List<Type> typeList)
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
						IEdmType type = expandedNavigationSelectItem.PathToNavigationProperty
																	.OfType<NavigationPropertySegment>()
																	.Last()
																	.EdmType;
						Type allExpandedEdmType = type.GetSingularEdmType();

						// Targets that are not entity types resolve to null and are not added,
						// though their nested clauses are still visited.
						if (allExpandedEdmType != null)
						{
							typeList.Add(allExpandedEdmType);
						}

						fillTypesRecursive(expandedNavigationSelectItem.SelectAndExpand, typeList);
					}
				}
			};

			var genericType = options.Context.ElementClrType;

			// The root type always comes first. Types are appended without deduplication, so a
			// type reached through two expands appears twice.
			var typeList = new List<Type> { genericType };

			fillTypesRecursive(options.SelectExpand?.SelectExpandClause, typeList);

			return typeList;
		}

		/// <summary>
		/// An entity type resolves by its full name, and a collection resolves through its element
		/// type's full name, so single and collection navigations to one entity map to the same CLR
		/// type. Any other EDM type returns null.
		/// </summary>
		public static Type GetSingularEdmType(this IEdmType edmType)
		{
			if (edmType is IEdmEntityType)
			{
				return EdmClrTypeUtils.GetInstanceType((edmType as IEdmEntityType).FullTypeName());
			}

			if (edmType is IEdmCollectionType)
			{
				return EdmClrTypeUtils.GetInstanceType((edmType as EdmCollectionType).ElementType.Definition.FullTypeName());
			}

			return null;
		}
	}
}
