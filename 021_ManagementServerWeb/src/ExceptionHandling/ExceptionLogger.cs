/*
 * Logs each exception reported to the Web API exception logging pipeline as one error entry
 * through EntLib5Logging, built from the exception's full text.
 */
using System.ServiceModel;
using System.Text;
using System.Web.Http.ExceptionHandling;
using ValidationFault = Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault;

namespace ManagementServer.Web.ExceptionHandling
{
    public class ExceptionLogger : System.Web.Http.ExceptionHandling.ExceptionLogger
    {
        public override void Log(ExceptionLoggerContext context)
        {
            var exceptionStringBuilder = new StringBuilder(context.Exception.ToString());

            if (context.Exception is FaultException<ValidationFault>)
            {
                var validationFaultException = context.Exception as FaultException<ValidationFault>;
                var validationFault = validationFaultException.Detail;
                // For validation faults the individual rule messages are appended one per line, so
                // they appear in the log after the exception text.
                foreach (var detail in validationFault.Details)
                {
                    exceptionStringBuilder.AppendLine(detail.Message);
                }
            }

            EntLib5Logging.Log.Error(exceptionStringBuilder.ToString());
        }
    }
}
