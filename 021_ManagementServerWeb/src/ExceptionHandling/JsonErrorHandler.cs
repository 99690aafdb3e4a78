using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using ValidationFault = Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault;
using ValidationDetail = Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationDetail;

namespace ManagementServer.Web.ExceptionHandling
{
    /// <summary>
    /// Class JSON error handler.
    ///
    /// The properties, methods, and delegates of this class are all virtual and thus can be changed in any derived class. You don't need to change the
    /// behavior of this class, you could just add a new error handler in the service behavior of the extension in the config file and use the extensions
    /// properties to decorate your businesses error as fault.
    /// </summary>
    public class JsonErrorHandler : IErrorHandler
    {
        /// <summary>
        /// Determines whether the specified error should be handled. Only fault exceptions are handled.
        /// </summary>
        /// <param name="error">The Exception object that was thrown.</param>
        /// <returns><c>true</c> if the specified error should be handled; otherwise, <c>false</c>.</returns>
        public bool HandleError(Exception error)
        {
            // Only FaultException and its subclasses count as handled; WCF treats other errors as
            // unhandled.
            return error is FaultException;
        }

        /// <summary>
        /// Called when unhandled exception is thrown. Used to modified the response into a JSON response and add any additional message information that may be required.
        /// </summary>
        /// <param name="error">The Exception object thrown in the course of the service operation.</param>
        /// <param name="version">The SOAP version of the message.</param>
        /// <param name="fault">
        /// The Message object that is returned to the client, or service, in the duplex case.
        /// </param>
        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            // The body format property has to sit on the new message, since the WCF web stack
            // otherwise writes the fault in its default format.
            fault = GetJsonFaultMessage(version, error);
            ApplyJsonSettings(ref fault);

            // Fault exceptions are caller-facing and map to 400 with the exception message in the
            // status line; anything else maps to 500 with a generic status line.
            if (error is FaultException)
            {
                ApplyHttpResponseSettings(ref fault, HttpStatusCode.BadRequest, error.Message);
            }
            else
            {
                ApplyHttpResponseSettings(ref fault, HttpStatusCode.InternalServerError, "An internal error occurred.");
            }
        }

        /// <summary>
        /// Called when [JSON provide fault] is called. Applies the JSON settings.
        /// </summary>
        /// <param name="fault">The Message object that is returned to the client, or service, in the duplex case.</param>
        protected virtual void ApplyJsonSettings(ref Message fault)
        {
            // Modify response

            var jsonProperty = new WebBodyFormatMessageProperty(WebContentFormat.Json);

            // A second call on the same message throws, because Add rejects a duplicate key.
            fault.Properties.Add("WebBodyFormatMessageProperty", jsonProperty);
        }

        /// <summary>
        /// Called when [JSON provide fault] is called. Applies the HTTP response settings including setting the status code.
        /// </summary>
        /// <param name="fault">The Message object that is returned to the client, or service, in the duplex case.</param>
        /// <param name="statusCode">The HTTP status code</param>
        /// <param name="statusDescription">The status Description.</param>
        protected virtual void ApplyHttpResponseSettings(ref Message fault, HttpStatusCode statusCode, string statusDescription)
        {
            HttpResponseMessageProperty httpResponse =
                new HttpResponseMessageProperty { StatusCode = statusCode, StatusDescription = statusDescription };

            // Sets the HTTP status the web host writes, in place of the default fault status.
            fault.Properties.Add(HttpResponseMessageProperty.Name, httpResponse);
        }

        /// <summary>
        /// Gets the JSON fault message. Builds a <see cref="JsonValidationFault"/> to be sent to the client. Any enterprise
        /// <see cref="ValidationFault" />s contained within a <see cref="FaultException{TDetail}"/> are added to the fault.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <param name="error">The error.</param>
        /// <returns>Message.</returns>
        protected virtual Message GetJsonFaultMessage(MessageVersion version, Exception error)
        {
            Type type = error.GetType();
            var fault = new JsonValidationFault
            {
                Message = error is FaultException ? error.Message : "An internal error occurred.",
                FaultType = type.Name
            };

            // Known types given to the serializer, so that the detail or exception type named in
            // FaultType can be serialized with the fault.
            var types = new List<Type>();

            // Check the FaultException for any validation errors and add to the JSON object
            if (error is FaultException<ValidationFault>)
            {
                var validationFaultException = error as FaultException<ValidationFault>;
                ValidationFault validationFault = validationFaultException.Detail;
                var details = new List<JsonValidationFaultDetail>();

                // Enterprise Library validation details are copied into plain JSON detail objects
                // so the client gets key, message and tag for each one.
                foreach (ValidationDetail detail in validationFault.Details)
                {
                    details.Add(new JsonValidationFaultDetail(detail.Key, detail.Message, detail.Tag));
                }

                fault.Details = details;
                Type validationFaultType = validationFault.GetType();
                types.Add(validationFaultType);
            }
            else
            {
                types.Add(type);
            }

            // An empty action is used because the web HTTP binding sends no SOAP action.
            Message jsonFault = Message.CreateMessage(version, string.Empty, fault,
                new DataContractJsonSerializer(fault.GetType(), types));

            return jsonFault;
        }
    }
}
