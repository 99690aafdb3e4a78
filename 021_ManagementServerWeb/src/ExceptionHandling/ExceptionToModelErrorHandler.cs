/*
 * Maps an exception to ModelState entries so the form shows the failure: Entity Framework
 * validation errors go to their properties, and everything else goes to the form-level key (the
 * empty string).
 */
using System;
using System.Data.Entity.Validation;
using System.ServiceModel;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace ManagementServer.Web.ExceptionHandling
{
    /// <summary>
    /// Turns an exception caught by an MVC action into model errors, so the page shows it beside the form.
    /// </summary>
    public class ExceptionToModelErrorHandler
    {
        public const string ManagementServiceUnavailableMessage = "The management service is unavailable. Please try again later.";

        public void Handle(Exception exception, ModelStateDictionary modelState)
        {
            switch (exception)
            {
                // Each property error becomes its own entry; one without a property name goes to
                // the form-level key.
                case DbEntityValidationException validationException:
                    foreach (var entityValidationErrors in validationException.EntityValidationErrors)
                    {
                        foreach (var validationError in entityValidationErrors.ValidationErrors)
                        {
                            modelState.AddModelError(validationError.PropertyName ?? string.Empty, validationError.ErrorMessage);
                        }
                    }

                    break;
                // FaultException derives from CommunicationException, so this case must stay above
                // that one to show the service's own message.
                case FaultException faultException:
                    modelState.AddModelError(string.Empty, faultException.Message);
                    break;
                case CommunicationException _:
                case TimeoutException _:
                    modelState.AddModelError(string.Empty, ManagementServiceUnavailableMessage);
                    break;
                default:
                    // GetBaseException gives the innermost exception, so a wrapped database error
                    // shows its cause rather than the wrapper's message.
                    modelState.AddModelError(string.Empty, exception.GetBaseException().Message);
                    break;
            }
        }
    }
}
