/*
 * Reads a query-string parameter as T. The first value is converted with Convert.ChangeType; a
 * missing or empty parameter yields default(T).
 */
using Microsoft.AspNetCore.Http;
using System;
using System.Linq;


namespace ManagementServer.Web.Extensions
{
	public static class QueryCollectionExtensions
	{
		public static T GetQueryParameterValue<T>(this IQueryCollection httpQuery, string queryParameterName)
		{
			if (httpQuery.TryGetValue(queryParameterName, out var parameterValues) && parameterValues.Any())
			{
				return (T)Convert.ChangeType(parameterValues.FirstOrDefault(), typeof(T));
			}

			return default;
		}
	}
}
