/*
 * Holds the exception manager, mapper and log reader that the agent services share, and reads an
 * optional database command timeout from app settings. Derived services pass the three
 * dependencies to this constructor and use them inside their operations.
 */
using System;
using System.Configuration;

using ManagementServer.Service.BLL.Jobs.Log;

using AutoMapper;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Base class for Agent service classes.
    /// </summary>
    public abstract class AgentServiceBase
    {
        /// <summary>
        /// Derived services pass this name to ExceptionManager.Process, so an exception thrown
        /// inside an operation is handled by the exception handling policy of this name before it
        /// reaches the WCF caller.
        /// </summary>
        internal const string ExceptionShieldingPolicyName = "WCF Exception Shielding";

        /// <summary>
        /// Initializes a new instance of the <see cref="AgentServiceBase" /> class.
        /// </summary>
        public AgentServiceBase(ExceptionManager exceptionManager, IMapper mapper, LogReader logReader)
        {
            ExceptionManager = exceptionManager;
            MappingEngine = mapper;
            LogReader = logReader;
        }

        internal ExceptionManager ExceptionManager { get; private set; }
        internal IMapper MappingEngine { get; private set; }
        internal LogReader LogReader { get; private set; }

        internal int? GetDatabaseCommandTimeoutInSeconds()
        {
            string commandTimeoutInSecondsAsString = ConfigurationManager.AppSettings["DatabaseCommandTimeoutInSeconds"];
            int? commandTimeoutInSeconds = null;

            // A missing or empty DatabaseCommandTimeoutInSeconds key leaves the result null. A
            // value such as "30" returns 30, while text that is not an integer makes Int32.Parse
            // throw a FormatException.
            if (!String.IsNullOrEmpty(commandTimeoutInSecondsAsString))
            {
                commandTimeoutInSeconds = Int32.Parse(commandTimeoutInSecondsAsString);
            }

            return commandTimeoutInSeconds;
        }
    }
}
