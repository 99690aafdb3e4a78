// Stands in for Microsoft Enterprise Library 5 Exception Handling WCF integration
// (Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.WCF.ExceptionShieldingAttribute and its error handler).
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.WCF
{
    /// <summary>
    /// Shields a service: an exception that leaves an operation and is not already a FaultException goes through the
    /// named policy of the static ExceptionPolicy manager; a FaultException the policy returns is sent as the fault,
    /// anything else becomes a plain fault that names only the error id. (Mono 6.8 applies only ServiceBehaviorAttribute
    /// from a service class: there the host adds this attribute to its description's behaviors.)
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ExceptionShieldingAttribute : Attribute, IServiceBehavior
    {
        public ExceptionShieldingAttribute(string exceptionPolicyName)
        {
            ExceptionPolicyName = exceptionPolicyName;
        }

        public string ExceptionPolicyName { get; private set; }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcherBase dispatcher in serviceHostBase.ChannelDispatchers)
            {
                var channelDispatcher = dispatcher as ChannelDispatcher;
                if (channelDispatcher != null)
                {
                    channelDispatcher.ErrorHandlers.Add(new ExceptionShieldingErrorHandler(ExceptionPolicyName));
                }
            }
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }
    }

    public class ExceptionShieldingErrorHandler : IErrorHandler
    {
        private readonly string exceptionPolicyName;

        public ExceptionShieldingErrorHandler(string exceptionPolicyName)
        {
            this.exceptionPolicyName = exceptionPolicyName;
        }

        public bool HandleError(Exception error)
        {
            return true;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            var faultException = error as FaultException;
            if (faultException == null)
            {
                var id = Guid.NewGuid();
                error.Data["HandlingInstanceID"] = id;
                try
                {
                    Exception exceptionToThrow;
                    ExceptionPolicy.HandleException(error, exceptionPolicyName, out exceptionToThrow);
                    faultException = exceptionToThrow as FaultException;
                }
                catch (Exception)
                {
                    // The policy itself failed; the client still gets the shielded fault below.
                }
                if (faultException == null)
                {
                    faultException = new FaultException(new FaultReason("An error has occurred while consuming this service. " +
                        "Please contact your administrator for more information. Error ID: " + id), FaultCode.CreateSenderFaultCode("ServiceError", string.Empty));
                }
            }
            var context = OperationContext.Current;
            if (faultException.GetType() == typeof(FaultException))
            {
                // Mono writes a fault code without a namespace as a bare name its own reader cannot read back: each
                // code takes the envelope's namespace (where SOAP 1.2 puts Sender). Mono's duplex client takes a reply
                // only when its action is one of the contract's messages: the fault goes with the request's action, as
                // Mono's own dispatcher sends it. A typed fault keeps its action, by which a .NET client picks its detail.
                fault = Message.CreateMessage(version, MessageFault.CreateFault(InEnvelopeNamespace(faultException.Code, version.Envelope == EnvelopeVersion.Soap11
                    ? "http://schemas.xmlsoap.org/soap/envelope/" : "http://www.w3.org/2003/05/soap-envelope"), faultException.Reason),
                    context != null ? context.IncomingMessageHeaders.Action : faultException.Action);
            }
            else
            {
                fault = Message.CreateMessage(version, faultException.CreateMessageFault(), faultException.Action);
            }
            // The reply must name the request it answers: Mono's dispatcher leaves RelatesTo off fault replies, and a
            // .NET client then never matches the fault to its call and times out.
            if (context != null && context.IncomingMessageHeaders.MessageId != null)
            {
                fault.Headers.RelatesTo = context.IncomingMessageHeaders.MessageId;
            }
        }

        private static FaultCode InEnvelopeNamespace(FaultCode code, string envelopeNamespace)
        {
            return code == null ? null : new FaultCode(code.Name, string.IsNullOrEmpty(code.Namespace) ? envelopeNamespace : code.Namespace, InEnvelopeNamespace(code.SubCode, envelopeNamespace));
        }
    }
}
