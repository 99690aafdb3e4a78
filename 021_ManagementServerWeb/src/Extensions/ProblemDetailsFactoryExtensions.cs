/*
 * Builds a 403 ProblemDetails carrying the given detail text, resolving ProblemDetailsFactory from
 * the request's service provider on each call.
 */
using Hellang.Middleware.ProblemDetails;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace ManagementServer.Web.Extensions
{
	internal static class ProblemDetailsFactoryExtensions
	{
		public static ProblemDetails Create403ForbiddenProblemDetails(this HttpRequest request, string detail)
		{
			var factory = request.HttpContext.RequestServices.GetService<ProblemDetailsFactory>();
			return factory.CreateProblemDetails(request.HttpContext, 403, detail: detail);
		}
	}
}
