using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.Extensions
{
	public static class StringExtensions
	{
		/// <summary>
		/// Decides whether a redirect target stays on this site, so it can be used as a return
		/// address.
		/// </summary>
		public static bool IsLocalUrl(this string url, HttpRequest request)
		{
			if (string.IsNullOrEmpty(url))
			{
				return false;
			}

			// "~/" is an application-relative path.
			if (url.StartsWith("~/"))
			{
				return url.Length == 2 || (url[2] != '/' && url[2] != '\\' && !char.IsControl(url[2]));
			}

			// Absolute URL could theoretically still be local (like "//google.com/foo") or a local path using back slashes (like "/\\foo")
			// Consider these invalid and prevent them
			if (url.StartsWith("//") || url.StartsWith("/\\"))
			{
				return false;
			}

			if (url.StartsWith("/"))
			{
				return url.Length == 1 || !char.IsControl(url[1]);
			}

			// Absolute URLs are local only when their host equals the request host, compared
			// exactly.
			if (Uri.TryCreate(url, UriKind.Absolute, out var uri))
			{
				var host = request.Host.Value;
				return uri.Host == host;
			}

			return Uri.TryCreate(url, UriKind.Relative, out _);
		}

		public static string WithSpaces(this string camelCaseString)
		{
			// Splits before the last capital of a run followed by lowercase, e.g. "HTTPServer"
			// becomes "HTTP Server".
			string partWithSpaces = Regex.Replace(camelCaseString, "(\\P{Ll})(\\P{Ll}\\p{Ll})", "$1 $2");

			// Then splits between lowercase and a following non-lowercase, e.g. "backupJob"
			// becomes "backup Job".
			return Regex.Replace(partWithSpaces, @"(\p{Ll})(\P{Ll})", "$1 $2");
		}

		public static string[] SplitAndTrim(this string input, params char[] separator)
		{
			if (input == null)
			{
				return new string[] { };
			}

			return input.Split(separator)
						.Select(x => x.Trim())
						.Where(x => !string.IsNullOrWhiteSpace(x))
						.ToArray();
		}

		/// <summary>
		/// Returns query string with the specified query key/value pairs appended to the original query string (duplicated keys will be collapsed).
		/// </summary>
		public static string ToRedirectUrlWithCollapsedQueryString(this string returnUrl, IQueryCollection requestQuery, bool removeReturnUrl)
		{
			// Split query string into normal URL part and query string part
			int queryStringStartIndex = returnUrl.IndexOf('?');
			string normalUrlPart = queryStringStartIndex >= 0 ? returnUrl.Substring(0, queryStringStartIndex) : returnUrl;
			string queryStringPart = queryStringStartIndex >= 0 ? returnUrl.Substring(queryStringStartIndex) : string.Empty;

			// Create query string from old query string and re-parse to convert into a dictionary with unique keys
			var newQueryStringCollection = HttpUtility.ParseQueryString(queryStringPart);

			// Add request query to new query collection
			foreach (var item in requestQuery.Keys)
			{
				foreach (var value in requestQuery[item])
				{
					newQueryStringCollection.Add(item, value);
				}
			}

			if (removeReturnUrl)
			{
				// Remove return url parameter
				newQueryStringCollection.Remove("ReturnUrl");
			}

			// Keys are grouped so each appears once; a key left with more than one distinct value
			// keeps the last one, the current request's.
			var queryStringItems = newQueryStringCollection.AllKeys.GroupBy(g => g)
															 .Select(s => new KeyValuePair<string, string>(
																		 s.Key, newQueryStringCollection.GetValues(s.Key)
																				 .Distinct()
																				 .Last()));

			// Create new query string parts in the form "param1=a&param2=b&..."
			string queryReconstructed = string.Join("&", queryStringItems.Select(kvp => string.Format("{0}={1}", HttpUtility.UrlEncode(kvp.Key), HttpUtility.UrlEncode(kvp.Value))));

			if (!string.IsNullOrEmpty(queryReconstructed))
			{
				normalUrlPart = normalUrlPart + "?" + queryReconstructed;
			}

			return normalUrlPart;
		}
	}
}
