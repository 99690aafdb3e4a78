/*
 * Binds a certificate model from the first file in the request's form data and ignores any further
 * uploaded files.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using ManagementServer.Web.ApiEndpoints.Groups.SoftwarePublisherCertificates.Create;

namespace ManagementServer.Web.ModelBinders
{
    public class SoftwarePublisherCertificateFormFileModelBinder : IModelBinder
    {
        public Task BindModelAsync(ModelBindingContext bindingContext)
        {
            if (bindingContext == null)
            {
                throw new ArgumentNullException(nameof(bindingContext));
            }

            IFormFileCollection formFiles = bindingContext.ActionContext.HttpContext.Request.Form.Files;

            // With no uploaded files the result is never set, so binding does not succeed and the
            // model stays unbound.
            if (!formFiles.Any())
            {
                return Task.CompletedTask;
            }

            var result = new SoftwarePublisherCertificateFormFile(formFiles.First());
            bindingContext.Result = ModelBindingResult.Success(result);

            return Task.CompletedTask;
        }
    }
}
