/*
 * Helpers for MVC controllers: they derive a short controller name from a type, check only the
 * view-model properties tagged for one validation step, and build a 401 problem-details response.
 */
using Kendo.Mvc.Extensions;
using ManagementServer.Web.Common.Models.Attributes;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System.Linq;

namespace ManagementServer.Web.Extensions
{
    public static class ControllerExtensions
    {
        public static string ShortControllerName<T>() where T : ControllerBase
        {
            string controllerName = typeof(T).Name;
            // Replace removes every occurrence of the text, not only a trailing suffix, so
            // UserController gives User.
            string result = controllerName.Replace("Controller", string.Empty);
            return result;
        }

        internal static bool IsValidateStep(this Controller controller, object viewModel, int step)
        {
            System.Collections.Generic.IEnumerable<string> modifiedChildProperties = viewModel.GetType()
                .GetProperties()
                .Where(prop => prop.GetCustomAttributes(false)
                .OfType<ValidationStepAttribute>()
                .Any(attr => attr.Step == step))
                .Select(prop => prop.Name);

            // Except keeps any property tagged for both this step and another step in the set that
            // gets validated.
            System.Collections.Generic.IEnumerable<string> unmodifiedChildProperties = viewModel.GetType()
                .GetProperties()
                .Where(prop => prop.GetCustomAttributes(false)
                .OfType<ValidationStepAttribute>()
                .Any(attr => attr.Step != step))
                .Select(prop => prop.Name)
                .Except(modifiedChildProperties);

            // Clearing the errors of other steps' properties keeps them from counting against this
            // step, and ?. skips properties with no ModelState entry.
            unmodifiedChildProperties.Each(p => controller.ModelState[p]?.Errors.Clear());

            // A property with no ModelState entry reads as Unvalidated and fails the step, while a
            // step with no tagged properties returns true.
            return modifiedChildProperties.All(p => controller.ModelState.GetFieldValidationState(p) == ModelValidationState.Valid);
        }

        internal static ObjectResult UnauthorizedProblem(this ControllerBase controller, string detail)
        {
            controller.Response.ContentType = "application/problem+json";

            return controller.Problem(
                statusCode: 401,
                title: "Unauthorized",
                detail: detail,
                type: "https://tools.ietf.org/html/rfc7235#section-3.1"
            );
        }
    }
}
